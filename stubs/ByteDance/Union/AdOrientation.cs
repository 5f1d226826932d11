// Stand-in for the ad SDK's part that AdOrientationAndroid converts; ads are not rebuilt.
namespace ByteDance.Union
{
    /// <summary>
    /// 广告图片方向
    /// </summary>
    public enum AdOrientation
    {
        Vertical,
        Horizontal,
    }
}
