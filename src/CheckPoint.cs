/*
 * Chains checkpoints: when a collider tagged "Car Collider" enters this trigger, the next
 * checkpoint is activated and the assigned object, usually this one, is hidden.
 */
using UnityEngine;

[System.Serializable]
public class CheckPoint : MonoBehaviour
{
    public GameObject NextCheckPoint;
    public GameObject DeActiveSelf;

    public virtual void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "Car Collider")
        {
            ActiveThings();
        }
    }

    public virtual void ActiveThings()
    {
        NextCheckPoint.SetActive(true);
        DeActiveSelf.SetActive(false);
    }
}
