/*
 * Renders the surroundings into a cubemap render texture from a hidden camera placed at this
 * object's position plus an offset, and binds that texture as "_Cube" on this object's materials
 * and, optionally, its children's. Start renders all faces once; LateUpdate then refreshes either
 * all six faces or one face per frame. The camera and texture are created when missing and
 * destroyed in OnDisable.
 */
using UnityEngine;

[System.Serializable]
public class RealReflection : MonoBehaviour
{
    public int cubemapSize = 128;
    public int cubemapFarClip = 50;
    public bool oneFacePerFrame = false;
    /// <summary>
    /// The default mask selects layer 0 only.
    /// </summary>
    public LayerMask reflectLayers = 1 << 0;
    public Vector3 cameraOffset;
    public bool alsoOnChilds;
    Camera cam;
    RenderTexture rtex;

    public virtual void Start()
    {
        if (!SystemInfo.supportsRenderTextures)
            Debug.LogError("Real Time Reflections only works with Unity PRO!");
        if (!this.enabled)
            return;
        // 63 is binary 111111, one bit per cube face, so all six faces render.
        UpdateCubemap(63);
    }

    public virtual void LateUpdate()
    {
        if (oneFacePerFrame)
        {
            // Cycles through faces 0 to 5; on frame 14, 14 % 6 = 2 and the mask is 1 << 2 = 4, so
            // a full refresh takes six frames.
            int faceToRender = Time.frameCount % 6;
            int faceMask = 1 << faceToRender;
            UpdateCubemap(faceMask);
        }
        else
        {
            UpdateCubemap(63); // all six bits
        }
    }

    public virtual void UpdateCubemap(int faceMask)
    {
        if (transform.gameObject.layer == 0)
            Debug.LogWarning("Target object should use a separate layer!");
        if (!cam)
        {
            GameObject go = new GameObject("CubemapCamera", typeof(Camera));
            go.hideFlags = HideFlags.HideAndDontSave;
            go.transform.position = transform.position + cameraOffset;
            go.transform.rotation = Quaternion.identity;
            cam = go.GetComponent<Camera>();
            cam.cullingMask = reflectLayers;
            cam.farClipPlane = cubemapFarClip;
            cam.clearFlags = Camera.main.clearFlags; 
            cam.backgroundColor = Camera.main.backgroundColor; 
            // Disabled so the camera renders only through RenderToCubemap calls.
            cam.enabled = false; // dont render automatically
        }
        if (!rtex)
        {
            // A 16-bit depth buffer; because the texture is built only when missing, later changes
            // to cubemapSize take effect only after OnDisable destroys it.
            rtex = new RenderTexture(cubemapSize, cubemapSize, 16);
            rtex.isPowerOfTwo = true;
            rtex.isCubemap = true;
            rtex.hideFlags = HideFlags.HideAndDontSave;
            if (alsoOnChilds)
            {
                for (int i = 0, imax = GetComponent<Renderer>().materials.Length; i < imax; i++)
                    GetComponent<Renderer>().materials[i].SetTexture("_Cube", rtex);
                foreach (Transform child  in transform)
                {
                    if (!child.GetComponent<Renderer>())
                        continue;
                    for (int i = 0, imax = child.GetComponent<Renderer>().materials.Length; i < imax; i++)
                        child.GetComponent<Renderer>().materials[i].SetTexture("_Cube", rtex);
                }
            }
            else
            {
                for (int i = 0, imax = GetComponent<Renderer>().materials.Length; i < imax; i++)
                    GetComponent<Renderer>().materials[i].SetTexture("_Cube", rtex);
            }
        }
        // Moves the camera every update so the reflection follows the object as it moves.
        cam.transform.position = transform.position + cameraOffset;
        cam.RenderToCubemap(rtex, faceMask);
    }

    public virtual void OnDisable()
    {
        if (cam)
            DestroyImmediate(cam.gameObject);
        DestroyImmediate(rtex);
    }
}
