/*
 * A falling rock trap. When a snake node enters the Quad trigger, the rock drops from 5 units
 * above to its resting point over a time taken from the item data. It then swaps its normal model
 * for the broken one. A snake node touching the rock itself triggers collisionOfTheRockfall.
 * isDetection and isHit, both reset in onInit, let each spawn fall once and hit once.
 */
using System.Collections;
using UnityEngine;

public class OS_Rockfall : OS_MapObj
{
    Transform _rock;
    Transform rock
    {
        get
        {
            if (_rock==null)
            {
                _rock = transform.Find("Rock");
                // The listeners are attached on the first access to rock, which onInit
                // makes on every spawn, so the wiring is done once for the life of the object.
                _rock.gameObject.AddComponent<ColliderEvent>().onColliderTriggerEnter.AddListener(onTriggerEnter);
                transform.Find("Quad").gameObject.AddComponent<ColliderEvent>().onColliderTriggerEnter.AddListener(onSnakeEnter);
            }
            return _rock;
        }
    }

    GameObject _normalObj;
    GameObject normalObj
    {
        get
        {
            if (_normalObj==null)
            {
                _normalObj = rock.Find("Normal").gameObject;
            }
            return _normalObj;
        }
    }

    GameObject _brokenObj;
    GameObject brokenObj
    {
        get
        {
            if (_brokenObj == null)
            {
                _brokenObj = rock.Find("Broken").gameObject;
            }
            return _brokenObj;
        }
    }

    float fallTime;
    bool isDetection;
    bool isHit;
    protected override void onInit(OS_MapItemData parameter)
    {
        // Data times are in steps of 0.05 s, so a value of 20 gives a 1 second fall.
        fallTime = parameter.fallTime * 0.05f;
        // Each spawn starts the rock 5 units up, with both models hidden until the fall begins.
        rock.localPosition = new Vector3(0, 5, 0);
        isDetection = true;
        isHit = true;
        normalObj.SetActive(false);
        brokenObj.SetActive(false);
    }

    IEnumerator doFall()
    {
        normalObj.SetActive(true);
        float dur = 0f;
        Vector3 startPos = rock.localPosition;
        // Vector3.Lerp clamps t at 1, so the rock ends exactly at its resting point even when dur
        // overshoots.
        while (dur<=fallTime)
        {
            dur += Time.deltaTime;
            rock.localPosition = Vector3.Lerp(startPos,Vector3.zero,dur/fallTime);
            yield return new WaitForEndOfFrame();
        }
        normalObj.SetActive(false);
        brokenObj.SetActive(true);
    }

    void onSnakeEnter(Collider collider)
    {
        if (isDetection&&collider.CompareTag("SnakeNode"))
        {
            StartCoroutine(doFall());
            // Cleared so that later nodes entering the Quad do not start a second fall.
            isDetection = false;
        }
    }

    void onTriggerEnter(Collider collider)
    {
        if (isHit && collider.CompareTag("SnakeNode"))
        {
            OS_Snake snake = collider.GetComponentInParent<OS_Snake>();
            if (snake != null)
            {
                OS_SnakeNode snakeNode = collider.GetComponent<OS_SnakeNode>();
                snake.collisionOfTheRockfall(snakeNode);
                // Only the first snake node to touch the rock counts for this spawn.
                isHit = false;
            }
        }
    }

    public override void recycle()
    {
        OS_RockfallPool.Manager.doObjectDie(this);
    }
}
