/*
 * On death, also swaps the rifle mesh to the inherited death material once the same delay has
 * passed.
 */
using UnityEngine;
using System.Collections;

namespace DollWar_EastFront
{
public class Fox : BaseAI {

	[Header("                   Fox Part")]
	public SkinnedMeshRenderer rifleRender;

	public override void Death(float delay = 0) {
		base.Death(delay);
		StartCoroutine("DeathSkinRiffle", delay);
	}
	IEnumerator DeathSkinRiffle(float delay) {
		yield return new WaitForSeconds(delay);
		rifleRender.sharedMaterial = deathMaterial;
	}
}
}
