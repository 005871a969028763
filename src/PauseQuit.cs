/*
 * Restores normal time scale, then destroys the objects tagged "Thingys" and "canvas" and loads
 * the Menu scene.
 */
using UnityEngine;

[System.Serializable]
public class PauseQuit : MonoBehaviour
{
    public virtual void LoadLevel()
    {
        Time.timeScale = 1;
        Destroy(GameObject.FindWithTag("Thingys"));
        Destroy(GameObject.FindWithTag("canvas"));
        Application.LoadLevel("Menu");
    }
}
