/*
 * When scene index 1 finishes loading, copies the chosen render mode onto this object's Canvas.
 */
using UnityEngine;

[System.Serializable]
public class CanvasRenderSetter : MonoBehaviour
{
    public RenderMode renderMode;

    public virtual void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            GetComponent<Canvas>().renderMode = renderMode;
        }
    }
}
