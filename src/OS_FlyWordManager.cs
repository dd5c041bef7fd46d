/*
 * Turns each FlyWord event into a rising score label. createFlyWord takes a label from the queue
 * or instantiates the "Other/FlyWord" prefab under GameBattle. FlyWord's finish callback puts the
 * label back in the queue. init must run before any event, because it creates the queue and
 * subscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_FlyWordManager {

    private Queue<FlyWord> flyWordQueue;

    private GameObject _flyWordPrefab;
    private GameObject flyWordPrefab {
        get {
            if (_flyWordPrefab == null) {
                _flyWordPrefab = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "FlyWord");
            }
            return _flyWordPrefab;
        }
    }

    public void init() {
        flyWordQueue = new Queue<FlyWord>();
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.FlyWord, createFlyWord);
    }

    private void createFlyWord(int addScore) {
        FlyWord fw;
        if (flyWordQueue.Count > 0) {
            fw = flyWordQueue.Dequeue();
        }
        else {
            GameObject go = Object.Instantiate(flyWordPrefab);
            go.transform.SetParent(SingleClass<OS_SceneObject>.Manage.GameBattle, false);
            fw = go.AddComponent<FlyWord>();
        }
        fw.showFlyWord(addScore, fWIntoQueue);
    }

    /// <summary>
    /// Only labels that have finished their flight are queued, so overlapping events each get their
    /// own label.
    /// </summary>
    private void fWIntoQueue(FlyWord fw) {
        flyWordQueue.Enqueue(fw);
    }

}
