/*
 * When scene index 1 finishes loading, moves the object tagged "TheCar" to the Destination
 * position.
 */
using UnityEngine;

[System.Serializable]
public class TeleportOnLevelLoaded : MonoBehaviour
{
    public Transform Destination;

    public virtual void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            GameObject.FindWithTag("TheCar").transform.position = Destination.position;
        }
    }
}
