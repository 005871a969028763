/*
 * Spins the object at speed degrees per second, starting from a random fraction of one second's
 * rotation.
 */
using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour
{

    public Vector3 speed;

    public virtual void Start()
    {
        transform.Rotate(speed * Random.Range(0.0f, 1.0f));
    }

    public virtual void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
