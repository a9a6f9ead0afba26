using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 原生模板类型信息流广告-加载监听
    /// </summary>
    public interface IFeedAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);
        /// <summary>
        /// 广告加载成功
        /// </summary>
        /// <param name="ads">信息流广告列表</param>
        void OnFeedAdLoad(IList<FeedAd> ads);
    }
}
