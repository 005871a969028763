/*
 * Destroys the objects tagged "Thingys" and "canvas", then loads the Menu scene by name.
 */
using UnityEngine;

[System.Serializable]
public class LoadTheLevel : MonoBehaviour
{
    public virtual void LoadLevel()
    {
        Destroy(GameObject.FindWithTag("Thingys"));
        Destroy(GameObject.FindWithTag("canvas"));
        Application.LoadLevel("Menu");
    }
}
