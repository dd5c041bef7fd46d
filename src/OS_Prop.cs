/*
 * Pickup on the track. When a snake node enters its trigger, it applies its magnet or bomb effect
 * to that snake and then reports itself through the removal callback.
 */
using System;
using UnityEngine;

public class OS_Prop : ObjectManageItem
{
    private SpriteRenderer _sr;
    /// <summary>
    /// The child "Sprite" renderer is looked up on first use and then cached.
    /// </summary>
    private SpriteRenderer sr {
        get {
            if (_sr == null)
            {
                _sr = transform.Find("Sprite").GetComponent<SpriteRenderer>();
            }
            return _sr;
        }
    }
    private PropType ppType;
    private Action<OS_Prop> removeCallBack;

    public void init(Sprite sp, PropType ppType, Action<OS_Prop> removeCallBack)
    {
        sr.sprite = sp;
        this.ppType = ppType;
        this.removeCallBack = removeCallBack;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("SnakeNode"))
        {
            // Only hits whose parent chain holds an OS_Snake take effect.
            OS_Snake snake = collider.GetComponentInParent<OS_Snake>();
            if (snake != null)
            {
                // Any type other than Magnet is treated as a bomb.
                if (ppType.Equals(PropType.Magnet))
                {
                    snake.collisionOfTheMagnet();
                }
                else
                {
                    snake.collisionOfTheBomb();
                }

                if (removeCallBack != null)
                {
                    removeCallBack(this);
                }
            }
        }
    }
}
