/*
 * An obstacle that removes itself from the map when updateCollision is called.
 */
using UnityEngine;

public class OS_Hinder : OS_MapObj
{
    public void updateCollision()
    {
        removeFromTheMap();
    }

    public override void recycle()
    {
        OS_HinderPool.Manager.doObjectDie(this);
    }
}
