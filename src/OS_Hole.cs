/*
 * A hole that reports a snake's head entering its trigger through collisionOfTheHole, passing the
 * hole's position.
 */
using UnityEngine;

public class OS_Hole : OS_MapObj
{
    bool playerDrop;
    protected override void onInit(OS_MapItemData parameter)
    {
        playerDrop = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        updateTrigger(collider);
    }

    void updateTrigger(Collider collider)
    {
        if (collider.CompareTag("SnakeNode"))
        {
            if (collider.GetComponent<OS_SnakeNode>().nodeState.Equals(SnakeNodeState.Head))
            {
                OS_Snake snake = collider.GetComponentInParent<OS_Snake>();
                // AI snakes are reported on every entry. The player snake is reported only once
                // per spawn, because playerDrop is reset only in onInit.
                if (snake.isAiControlled==false)
                {
                    if (playerDrop==false)
                    {
                        playerDrop = true;
                    }
                    else
                    {
                        return;
                    }
                }
                snake.collisionOfTheHole(transform.position);
            }
        }
    }

    public override void recycle()
    {
        OS_HolePool.Manager.doObjectDie(this);
    }
}
