/*
 * Shows the heart marker child while the mouse is over this person's collider and hides it when
 * the mouse leaves.
 */
using UnityEngine;

public class MouseOver : MonoBehaviour
{
    private Renderer rend;

    private void Start()
    {
        rend = transform.Find("Heart(Clone)").GetComponent<Renderer>();
        rend.enabled = false;
    }

    public void OnMouseOver()
    {
        rend.enabled = true;
    }

    public void OnMouseExit()
    {
        rend.enabled = false;
    }
}
