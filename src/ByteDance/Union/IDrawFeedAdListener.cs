using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// Draw信息流广告加载回调
    /// </summary>
    public interface IDrawFeedAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);
        /// <summary>
        /// Draw信息流广告加载完成的广告对象
        /// </summary>
        /// <param name="ads"> Draw信息流广告列表，经过配置控制会加载出来Express和Native的广告（只支持竖版），该列表返回两者支持的所有广告类型 </param>
        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }
}
