using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 广告对象
    /// </summary>
    public sealed class AdDislike
    {
        /// <summary>
        /// 广告对象
        /// </summary>
        private readonly AndroidJavaObject ad;

        /// <summary>
        /// 广告对象构造函数
        /// </summary>
        internal AdDislike(AndroidJavaObject ad)
        {
            // Wraps a Java-side object. Each method below forwards its call by Java method name
            // through JNI.
            this.ad = ad;
        }

        /// <summary>
        /// 显示可关闭广告素材弹出的原因列表，需要在setDislikeInteractionCallback设置完回调后使用，
        /// 默认的Dislike弹窗不能满足需求可自定义弹窗，参考 Java DEMO
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// 可关闭广告素材弹出的原因列表
        /// </summary>
        /// <param name="listener">可关闭素材弹出的原因列表关闭回调监听器</param>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            // The listener is wrapped in DislikeInteractionCallback before it is handed to the
            // Java object. ShowDislikeDialog is meant to be called only after this.
            var callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }
    }
}
