/*
 * Plays a pooled visual effect: showEffect moves it into place and returns it to the pool after
 * playTime seconds, and setMaterial tints every renderer under the All child, cached on first use,
 * with a block material.
 */
using System.Collections;
using UnityEngine;

public class OS_Effects : ObjectManageItem {

	private float playTime = 1;

	private MeshRenderer[] _mrAry;
	private MeshRenderer[] mrAry
    {
		get
        {
			if (_mrAry == null)
            {
				_mrAry = transform.Find("All").GetComponentsInChildren<MeshRenderer>();
			}

			return _mrAry;
        }
    }

	public void showEffect(Vector3 pos)
	{
		transform.position = pos;
		StartCoroutine(waitingForTheEnd());
	}

	private IEnumerator waitingForTheEnd()
	{
		yield return new WaitForSeconds(playTime);
		OS_EffectsPool.Manager.doObjectDie(this);
	}

	public void setMaterial(int materialId)
	{
		Material material = SingleClass<OS_BlockMaterial>.Manage.getBlockMaterial(materialId);
		for (int i = 0; i < mrAry.Length; i++)
		{
			mrAry[i].sharedMaterial = material;
		}
	}
}
