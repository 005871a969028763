using UnityEngine;

[System.Serializable]
public class LoadTheLevel : MonoBehaviour
{
    /// <summary>
    /// Destroys the persistent objects first so the menu scene does not get duplicates of them.
    /// </summary>
    public virtual void LoadLevel()
    {
        var x = GameObject.FindWithTag("Thingys");
        Destroy(x);
        var y = GameObject.FindWithTag("canvas");
        Destroy(y);
        Application.LoadLevel("Menu");
    }
}
