/*
 * Resumes play by setting the time scale back to 1 and hiding the Quit object and the pause panel.
 */
using UnityEngine;

[System.Serializable]
public class Resume : MonoBehaviour
{
    public GameObject  Quit;
    public GameObject  PausePanel;

    public virtual void TheResume()
    {
        Time.timeScale = 1;
        Quit.SetActive(false);
        PausePanel.SetActive(false);
    }
}
