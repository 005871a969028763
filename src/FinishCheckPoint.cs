/*
 * When a collider tagged "Car Collider" enters this trigger, shows the back-to-menu object and
 * hides the object tagged "canvas".
 */
using UnityEngine;

[System.Serializable]
public class FinishCheckPoint : MonoBehaviour
{
    public GameObject BackToMenu;
    public virtual void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "Car Collider")
        {
            Finished();
        }
    }

    public virtual void Finished()
    {
        BackToMenu.SetActive(true);
        GameObject.FindWithTag("canvas").SetActive(false);
    }
}
