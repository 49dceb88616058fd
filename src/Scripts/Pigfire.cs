using UnityEngine;

namespace DollWar_EastFront
{
public class Pigfire : BaseAI {

	public Transform muzzleFire;
	public GameObject firePrefab;

	/// <summary>
	/// Kills the target after its delay and shows fire for three seconds; AfterAttack is scheduled
	/// only when the target is tagged Enemy, after removing it from the board's enemy list.
	/// </summary>
	public override void Attack(Character target) {
		anim.SetBool("Idle",false);
		target.Death(delayTargetDeath);
		PlaySound(attackSound, 0f, 1f);
		Destroy(Instantiate(firePrefab, muzzleFire.position, muzzleFire.rotation), 3f);

		if (target.gameObject.tag == "Enemy") {
			board.AllEnemies.Remove(target.GetComponent<BaseAI>());
			Invoke("AfterAttack",1f);
		}
	}
}
}
