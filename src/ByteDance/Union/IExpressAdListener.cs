using System.Collections.Generic;

namespace ByteDance.Union
{
    /// <summary>
    /// ExpressAd广告加载回调
    /// </summary>
    public interface IExpressAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);
        /// <summary>
        /// 加载成功
        /// </summary>
        /// <param name="ads">广告对象，一般返回一个广告对象，如果是信息流模板广告且设置了广告数量大于1返回多个广告对象</param>
        void OnExpressAdLoad(List<ExpressAd> ads);
    }
}
