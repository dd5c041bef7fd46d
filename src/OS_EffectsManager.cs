/*
 * Chooses and spawns effects from OS_EffectsPool by type index. reset draws a collision type of 0
 * or 1 and a breaker type of 2 or 3 for the round, and bombs use type 4. The surprise effect uses
 * type 6; it is created once and afterwards only toggled and moved.
 */
using UnityEngine;

public class OS_EffectsManager : SingleClass<OS_EffectsManager> {

    private int collisionId;
    private int breakerId;
    private OS_Effects surprisesEffect;

    public void reset() {
        collisionId = Random.Range(0,2); //0~1
        breakerId = Random.Range(2,4);   //2~3
    }

    public void showSurprises(bool isShow, Vector3 position = default(Vector3)) {
        if (surprisesEffect == null) {
            surprisesEffect = OS_EffectsPool.Manager.createObject(6);   //  开心
        }
        surprisesEffect.gameObject.SetActive(isShow);
        surprisesEffect.transform.position = position;
    }

    public void showBlockCollision(Vector3 pos) {
        OS_EffectsPool.Manager.createObject(collisionId).showEffect(pos);
    }

    public void showBlockBreaker(int materialId, Vector3 pos) {
        OS_Effects effect = OS_EffectsPool.Manager.createObject(breakerId);
        // Only breaker type 2 takes the block's material; type 3 is shown as built.
        if (breakerId.Equals(2)) {
            effect.setMaterial(materialId);
        }
        effect.showEffect(pos);
    }

    public void showBomb(Vector3 pos) {
        OS_EffectsPool.Manager.createObject(4).showEffect(pos);
    }

}
