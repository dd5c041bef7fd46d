using UnityEngine;

public class OS_Hinder : OS_MapObj
{
    /// <summary>
    /// Any collision clears the obstacle from its map.
    /// </summary>
    public void updateCollision()
    {
        removeFromTheMap();
    }

    public override void fallingLeaves()
    {
        OS_HinderPool.Manager.doObjectDie(this);
    }
}
