using UnityEngine;

[System.Serializable]
public class PauseQuit : MonoBehaviour
{
    public virtual void LoadLevel()
    {
        // Restores normal time first, otherwise the menu scene would load still paused.
        Time.timeScale = 1;
        var x = GameObject.FindWithTag("Thingys");
        Destroy(x);
        var y = GameObject.FindWithTag("canvas");
        Destroy(y);
        Application.LoadLevel("Menu");
    }
}
