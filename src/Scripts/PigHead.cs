using UnityEngine;
namespace DollWar_EastFront
{
public class PigHead : MonoBehaviour
	{
		public GameObject smokePrefab;

		void OnTriggerEnter(Collider other) {
			if (other.tag == "hand") {
				// Each touch schedules its own smoke puff one second later, which is removed after
				// five seconds.
				Invoke("Smoke",1f);
			}
		}

		void Smoke() {
			Destroy(Instantiate(smokePrefab, transform.position, transform.rotation), 5f);
		}
	}
}
