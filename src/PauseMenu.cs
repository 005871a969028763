/*
 * Pauses the game by setting the time scale to zero and showing the Quit and Resume objects.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
    public GameObject  Quit;
    public GameObject  Resume;

    public virtual void Pause()
    {
        Time.timeScale = 0;
        Quit.SetActive(true);
        Resume.SetActive(true);
    }
}
