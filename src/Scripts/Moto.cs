/*
 * An enemy that fires a burst of muzzle flashes when attacking. It turns its light on when alerted
 * and off when it loses its aim, and each override wraps the inherited behaviour.
 */
using UnityEngine;
using System.Collections;

namespace DollWar_EastFront
{
public class Moto : BaseAI
{

	[Header("                   Wolfen Shooting ")]
	public GameObject flashHolder;
	public float flashTime;
	public Sprite[] flashSprites;
	public SpriteRenderer[] spriteRenderers;
	public float delayShoot;
	public bool shootShaker = false;

	[Header("                   Moto part")]
	public GameObject motoLight;

	public override void Attack(Character target) {
		base.Attack(target);
		StartCoroutine("SpawnShoot");
		PlaySound(attackSound, 0, 1f);
		if (shootShaker) iTween.ShakeRotation(gameObject, iTween.Hash("amount", new Vector3(10,0,10), "time", 1f));
	}

	/// <summary>
	/// Shows four flashes, for i from 0 to 3, delayShoot apart, then clears the animator's Attack
	/// flag.
	/// </summary>
	IEnumerator SpawnShoot() {
		
		for (int i = 0; i <= 3; i++) {
			ActivateMuzzleFlash();
			yield return new WaitForSeconds(delayShoot);
		}
		anim.SetBool("Attack",false);
	}

	/// <summary>
	/// Gives every renderer the same randomly chosen sprite, so flashSprites must be non-empty.
	/// Invoke hides the holder again after flashTime.
	/// </summary>
	public void ActivateMuzzleFlash() {

		flashHolder.SetActive(true);		
		int spriteIndex = Random.Range(0, flashSprites.Length);

		for (int i = 0; i < spriteRenderers.Length; i++) {
			spriteRenderers[i].sprite = flashSprites[spriteIndex];
		}
		Invoke("DeactivateMuzzleFlash", flashTime);		
	}
	void DeactivateMuzzleFlash() {
		flashHolder.SetActive(false);
	}


	public override void SetAlert() {
		motoLight.SetActive(true);
		base.SetAlert();
	}
	protected override void LoseAim() {
		motoLight.SetActive(false);
		base.LoseAim();
	}
}
}
