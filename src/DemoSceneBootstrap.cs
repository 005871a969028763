/*
 * Keeps the car and canvas objects alive across scene loads, and offers methods that load the demo
 * scene by name and enable the car camera.
 */
using UnityEngine;

[System.Serializable]
public class DemoSceneBootstrap : MonoBehaviour
{
    //(a.k.a. The Dont Destroys)
    public GameObject CarCamera;
    public GameObject TheCars;
    public GameObject canvas;

    // Use this for initialization
    public virtual void Awake()
    {
        DontDestroyOnLoad(TheCars);
        DontDestroyOnLoad(canvas);
    }

    public virtual void LoadLevel()
    {
        Application.LoadLevel("RCCDemo Scene (With UI)");
    }

    public virtual void ActivateTheThingys()
    {
        CarCamera.SetActive(true);
    }
}
