/*
 * A spike trap that cycles endlessly while active: it rises to a high point, waits, sinks to a low
 * point, waits, and repeats, with timings from the item data. Each snake touching the spike gets
 * collisionOfTheSpikeWeed once per spawn, tracked in hitSnakeList. onInit clears that list and
 * restarts the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_SpikeWeed : OS_MapObj
{
    Transform _spike;
    Transform spike
    {
        get
        {
            if (_spike == null)
            {
                _spike = transform.Find("Spike");
                _spike.gameObject.AddComponent<ColliderEvent>().onColliderTriggerEnter.AddListener(onTriggerEnter);
            }
            return _spike;
        }
    }

    enum MoveState
    {
        Departure=1,
        Fall=2,
        Dwell=3,
    }
    float departureTime;
    float fallTime;
    float dwellTime;
    Vector3 highPoint;
    Vector3 lowPoint;
    MoveState moveState;

    List<OS_Snake> _hitSnakeList;
    List<OS_Snake> hitSnakeList
    {
        get
        {
            if (_hitSnakeList==null)
            {
                _hitSnakeList = new List<OS_Snake>();
            }
            return _hitSnakeList;
        }
    }

    protected override void onInit(OS_MapItemData parameter)
    {
        score = -1000;
        highPoint = new Vector3(0, 0.2f, spike.localPosition.z);
        lowPoint = new Vector3(0, -0.6f, spike.localPosition.z);
        departureTime = 1f;
        // Data times are in steps of 0.05 s, so 40 gives 2 s, while departure is fixed at 1 s.
        fallTime = parameter.fallTime*0.05f;
        dwellTime = parameter.dwellTime*0.05f;
        hitSnakeList.Clear();
        moveState = MoveState.Departure;
        // Stops the loop left over from the previous spawn before starting a new one.
        // StopCoroutine with a name only stops coroutines started by that name, so both calls use
        // the string form.
        StopCoroutine("doMove");
        StartCoroutine("doMove");
    }

    //停靠、下沉、浮空、停靠
    IEnumerator doMove()
    {
        while (true)
        {
            if (moveState.Equals(MoveState.Dwell))
            {
                yield return new WaitForSeconds(dwellTime);
                // The next move is chosen by height: above 0 means the spike is up at 0.2 and
                // sinks next, otherwise it is down at -0.6 and rises next.
                moveState = spike.localPosition.y > 0 ? MoveState.Fall : MoveState.Departure;
            }
            else
            {
                float dur = 0f;
                float time = moveState.Equals(MoveState.Departure) ? departureTime : fallTime;
                Vector3 startPos = spike.localPosition;
                Vector3 endPos = moveState.Equals(MoveState.Departure) ? highPoint : lowPoint;
                while (dur <= time)
                {
                    dur += Time.deltaTime;
                    // Vector3.Lerp clamps t at 1, so the spike lands exactly on highPoint or
                    // lowPoint, which the height test above depends on.
                    spike.localPosition = Vector3.Lerp(startPos, endPos, dur / time);
                    yield return new WaitForEndOfFrame();
                }
                moveState = MoveState.Dwell;
            }
        }
    }

    private void onTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("SnakeNode"))
        {
            OS_Snake snake = collider.GetComponentInParent<OS_Snake>();
            // One report per snake per spawn, however many of its nodes touch the spike.
            if (hitSnakeList.Contains(snake)==false)
            {
                hitSnakeList.Add(snake);
                snake.collisionOfTheSpikeWeed();
            }
        }
    }

    public override void recycle()
    {
        OS_SpikeWeedPool.Manager.doObjectDie(this);
    }
}
