/*
 * Exits the application; Application.Quit has no effect inside the Unity editor.
 */
using UnityEngine;

[System.Serializable]
public class MenuQuit : MonoBehaviour
{
    public virtual void Quit()
    {
        Application.Quit();
    }
}
