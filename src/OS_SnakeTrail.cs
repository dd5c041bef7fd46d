/*
 * Wraps an instantiated trail prefab whose children each carry a ParticleSystem. Playing it
 * reparents the prefab to a given transform at zero offset, sets each system's duration and starts
 * it; closing it only deactivates the object.
 */
using UnityEngine;

public class OS_SnakeTrail
{
    Transform trailTm;

    ParticleSystem[] psAry;
    ParticleSystem.MainModule[] mainModuleAry;

    public OS_SnakeTrail(Transform snake)
    {
        var trailGo = ResourcesManage.Manage.loadAsset<GameObject>("Snake", "SnakeTrail");
        trailGo = GameObject.Instantiate(trailGo);
        trailTm = trailGo.transform;
        trailTm.SetParent(snake);

        psAry = new ParticleSystem[trailTm.childCount];
        mainModuleAry = new ParticleSystem.MainModule[trailTm.childCount];
        for (int i = 0; i < trailTm.childCount; i++)
        {
            psAry[i] = trailTm.GetChild(i).GetComponent<ParticleSystem>();
            // MainModule is a struct that forwards to its system, so writing to the stored copies
            // still changes the real durations.
            mainModuleAry[i] = psAry[i].main;
        }
    }

    public void playTheTrail(Transform parent, float duration)
    {
        trailTm.gameObject.SetActive(false);
        trailTm.SetParent(parent);
        trailTm.localPosition = Vector3.zero;
        trailTm.gameObject.SetActive(true);
        for (int i = 0; i < mainModuleAry.Length; i++)
        {
            mainModuleAry[i].duration = duration;
            psAry[i].Play();
        }
    }

    public void closeTheTrail()
    {
        trailTm.gameObject.SetActive(false);
    }
}
