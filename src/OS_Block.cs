/*
 * Drives one destructible block whose hit points set its label, score and material. onInit sizes
 * hp and subscribes to the bomb event, and recycle unsubscribes before returning the block to its
 * pool, so the two calls stay paired across reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_Block : OS_MapObj {

	private TextMesh _hpText;
	private TextMesh hpText {
		get {
			if (_hpText == null)
			{
				_hpText = transform.Find("Life").GetComponent<TextMesh>();
			}
			return _hpText;
		}
	}

	private Transform _model;
	private Transform model
	{
		get
		{
			if (_model == null)
			{
				_model = transform.Find("Model");
			}
			return _model;
		}
	}

	private MeshRenderer _meshRenderer;
	private MeshRenderer meshRenderer
    {
		get {
			if (_meshRenderer == null)
            {
				_meshRenderer = model.GetComponent<MeshRenderer>();
			}
			return _meshRenderer;
		}
    }


	private int _hp;
	/// <summary>
	/// Each write refreshes the label, sets score to initialScore minus hp and may swap the
	/// material.
	/// </summary>
	override public int hp {
		get { return _hp; }
		protected set {
			_hp = value;
			hpText.text = _hp.ToString();
			score = initialScore - _hp;
			doChangeMaterial();
		}
	}

	private int materialId;
	public bool godBUFF {
		get { return itemNumber.Equals(1); }
	}

	protected override void onInit(OS_MapItemData parameter)
	{
		// Percent of the snake's life, rounded up: life 200 and itemHp 50 give ceil(200*50*0.01) =
		// 100.
		hp = Mathf.CeilToInt(BaseManage<OS_MainSnake>.Manage.life * parameter.itemHp * 0.01f);
		model.localScale = Vector3.one * 5;
		SingleClass<EventDispatcher>.Manage.AddListener(EventKey.BUFF_Bomb, doBomb);
	}

	public bool doBurningTheLife(int lossHp)
    {
		hp = hp - lossHp;
		if (hp <= 0)
        {
			SingleClass<OS_EffectsManager>.Manage.showBlockBreaker(materialId, transform.position);
			removeFromTheMap();
		}
        else
        {
			SingleClass<OS_EffectsManager>.Manage.showBlockCollision(transform.position);
        }
		return hp <= 0;
    }

    private void OnCollisionEnter(Collision collision)
    {
		updateCollision(collision);
	}

	private void OnCollisionStay(Collision collision)
	{
		updateCollision(collision);
	}

	private void updateCollision(Collision collision)
	{
		if (collision.collider.CompareTag("SnakeNode"))
		{
			OS_Snake snake = collision.transform.GetComponentInParent<OS_Snake>();
			if (snake == null) return; 

			// Non-Giant snakes count only when the contact normal points mainly along +z (z above
			// zero and larger than |x|) and canHit is set; Giant ones count from any side.
			if (!snake.snakeState.Equals(SnakeState.Giant))
			{
				Vector3 normal = collision.contacts[0].normal;
				if (normal.z <= 0 || Mathf.Abs(normal.x) >= Mathf.Abs(normal.z) || !snake.canHit)
				{
					return;
				}
			}
			snake.collisionOfTheBlock(this);
			if (hp > 0 && gameObject.activeSelf)
			{
				StopCoroutine("doChangeScale");
				StartCoroutine("doChangeScale");
			}
		}
	}


	private void doChangeMaterial()
	{
		// Only itemNumber 0 blocks with positive hp are tinted; hp 50 lands in the above-45 band,
		// index 4, and hp 8 or less gives 0. Renderer and label change only when the index differs
		// from the stored one.
		if (itemNumber.Equals(0) && hp > 0)
		{
			int materialId = 0;
			if (hp > 85)
			{
				materialId = 7;
			}
			else if (hp > 70)
			{
				materialId = 6;
			}
			else if (hp > 60)
			{
				materialId = 5;
			}
			else if (hp > 45)
			{
				materialId = 4;
			}
			else if (hp > 30)
			{
				materialId = 3;
			}
			else if (hp > 18)
			{
				materialId = 2;
			}
			else if (hp > 8)
			{
				materialId = 1;
			}
			if (!materialId.Equals(this.materialId))
			{
				this.materialId = materialId;
				meshRenderer.sharedMaterial = SingleClass<OS_BlockMaterial>.Manage.getBlockMaterial(materialId);
				hpText.color = SingleClass<OS_BlockMaterial>.Manage.getBlockLifeColor(materialId);
			}
		}
	}

	private IEnumerator doChangeScale()
	{
		float scale = 6;
		// Shrinks from 6 back to 5 at 20 units per second, about 0.05 s; the last step can end
		// slightly under 5.
		while (scale > 5)
		{
			scale -= Time.deltaTime * 20;
			model.localScale = Vector3.one * scale;
			yield return new WaitForEndOfFrame();
		}
	}

	private void doBomb(int z)
	{
		// Truncated distance ahead of the bomb row: z 20 and a block at 25.5 give 5, inside 0 to
		// 10, so the block explodes.
		int n = (int)(transform.position.z - z);
		if (n >= 0 && n < 11)
		{
			SingleClass<OS_EffectsManager>.Manage.showBomb(transform.position);
			removeFromTheMap();
		}
	}

	public override void recycle()
    {
		SingleClass<EventDispatcher>.Manage.RemoveListener<int>(EventKey.BUFF_Bomb, doBomb);
		OS_BlockPool.Manager.doObjectDie(this);
	}

}
