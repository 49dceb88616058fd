/*
 * Wolf patrol enemy whose attack plays the base attack, a sound, an optional rotation shake and a
 * burst of muzzle flashes, then clears the Attack bool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DollWar_EastFront
{
    public class Wolf : Patrol
    {
    	[Header("                   Wolfen part ")]
		public GameObject flashHolder;
		public float flashTime;
		public Sprite[] flashSprites;
		public SpriteRenderer[] spriteRenderers;
		public float delayShoot;
		public bool shootShaker;
		
		public override void Attack (Character target)
		{
			base.Attack (target);
			StartCoroutine("SpawnShoot");
			PlaySound(attackSound);
			if (shootShaker)
				iTween.ShakeRotation(gameObject, iTween.Hash("amount", new Vector3(10f, 0, 10f), "time", 1f));
		}

		private IEnumerator SpawnShoot()
		{
			// Runs for i 0 to 3, so four flashes spaced delayShoot apart; with delayShoot 0.2 the
			// Attack bool clears after 0.8s.
			for (int i = 0; i <= 3; i++)
			{
				ActivateMuzzleFlash();
				yield return new WaitForSeconds(delayShoot);
			}
			anim.SetBool ("Attack", false);
		}

		public void ActivateMuzzleFlash()
		{
			flashHolder.SetActive(true);
			// Random.Range with ints excludes the upper bound, so every index is valid; one sprite
			// is shared by all renderers.
			int spriteIndex = Random.Range(0, flashSprites.Length);
			for (int i = 0; i < spriteRenderers.Length; i++)
			{
				spriteRenderers[i].sprite = flashSprites[spriteIndex];
			}
			// Each flash schedules its own hiding after flashTime.
			Invoke("DeactivateMuzzleFlash", flashTime);

		}

		private void DeactivateMuzzleFlash()
		{
			flashHolder.SetActive(false);
		}
    }
}
