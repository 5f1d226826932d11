// Stand-in for the ad SDK's parts that AdDislike hands to the Java object; ads are not rebuilt, and
// with no Java here nothing calls the listener back.
namespace ByteDance.Union
{
    /// <summary>
    /// 可关闭素材弹出的原因列表关闭回调监听器
    /// </summary>
    public interface IDislikeInteractionListener
    {
    }

    /// <summary>
    /// Wraps the listener for the Java side.
    /// </summary>
    internal sealed class DislikeInteractionCallback
    {
        private readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            this.listener = listener;
        }
    }
}
