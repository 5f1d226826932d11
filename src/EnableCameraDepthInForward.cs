/*
 * Makes the attached camera produce a depth texture under forward rendering by changing its depth
 * texture mode once, in Start.
 */
using UnityEngine;

/// <summary>
/// 设为延迟渲染（DeferredRendering）时，深度贴图都会自动计算，所以不用理会此类。本类为了设置camera的depth为向前渲染（Forward Rendering）模式而用。
/// 设置为向前渲染时，camera只有在有全屏特效或者instantiate时，才可能出现camera.depthTextureMode == DepthTextureMode.Depth时。此时，主camera会传入一个Global shader变量
/// _CameraDepthTexture，即该_CameraDepthTexture对所有shader有用。但该贴图只在主camera传入，如果是子camera（如RenderTexture）还要再传入该shader变量，否则不会计算该贴图。
/// 使用方法：添加脚本到Camera上，并把Camera的渲染路径设置成Forward。
/// 
/// </summary>
[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
    void Start()
    {
        Set();
    }

    void Set()
    {
        // Only a mode of None is replaced, so any mode already set, including combined flags, is
        // left as it is.
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
        {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
