/*
 * Maps AdOrientation to the integer code used by the Android API: Vertical becomes 1, Horizontal
 * becomes 2.
 */
using System;

namespace ByteDance.Union
{
    /// <summary>
    /// 广告图片方向
    /// </summary>
    internal static class AdOrientationAndroid
    {       
        /// <summary>
        /// 转换为AndroidAPI
        /// </summary>
        public static Int32 ToAndroid(this AdOrientation orientation)
        {
            switch (orientation)
            {
                case AdOrientation.Vertical:
                    return 1;
                case AdOrientation.Horizontal:
                    return 2;
                default:
                    // Any other value, such as an integer cast to AdOrientation, throws instead of
                    // getting a default code.
                    throw new NotSupportedException(string.Format("Unknown AdOrientation:{0}", orientation));
            }
        }
    }
}
