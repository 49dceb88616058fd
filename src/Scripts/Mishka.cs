using UnityEngine;
namespace DollWar_EastFront
{
public class Mishka : Subject
	{
		public GameObject heartsPrefab;
		public Transform muzzleHeart;

		public void SetHearts() {
			// Spawns hearts at the muzzle with the prefab's own rotation, parented to this object.
			Instantiate(heartsPrefab, muzzleHeart.position, heartsPrefab.transform.rotation, transform);
		}
	}
}
