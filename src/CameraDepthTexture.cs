/*
 * Makes the attached camera render a depth texture, also in edit mode, so shaders can sample scene
 * depth.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public sealed class CameraDepthTexture : MonoBehaviour
{
    private void Awake()
    {
        var cam = GetComponent<Camera>();

        if (cam) {
            cam.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
