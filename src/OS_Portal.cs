/*
 * A portal that calls onEnterPortal on each snake node as the node leaves its trigger, that is,
 * after the node has passed through it.
 */
using UnityEngine;

public class OS_Portal : OS_MapObj
{
    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("SnakeNode"))
        {
            OS_SnakeNode node = collider.GetComponent<OS_SnakeNode>();
            if (node != null)
            {
                node.onEnterPortal();
            }
        }
    }

    public override void recycle()
    {
        OS_PortalPool.Manager.doObjectDie(this);
    }
}
