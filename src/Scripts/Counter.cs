/*
 * Shows a signed two-digit count as sprite digits that roll upward. CountSet writes the new digit
 * into slot 1 and StepUp lifts the container by deltaY. When the right container arrives,
 * ExitStepContainer clears slot 0, returns it to slot 1's start and swaps the two, so the next
 * call again targets slot 1.
 */
using UnityEngine;
using System.Collections;
namespace DollWar_EastFront
{
public class Counter : MonoBehaviour
	{
		/// <summary>
		/// Indexed by digit value 0 to 9; black for zero and up, red for negative counts.
		/// </summary>
		public Sprite[] BlackSprites;
		public Sprite[] RedSprites;
		[Header("                   Right Container ")]
		public GameObject RightContainer;
		public SpriteRenderer[] rightSR;
		[Header("                   Left Container ")]
		public GameObject LeftContainer;
		public SpriteRenderer[] leftSR;		
		
		/// <summary>
		/// Captured in Start from slot 1, so a recycled slot goes back beneath the visible one.
		/// </summary>
		private Vector3 leftTwoStartPosition, rightTwoStartPosition;
		public float deltaY;
		private bool canMoveLeftContainer;
		private SpriteRenderer temp;

		void Start() {
			leftTwoStartPosition = leftSR[1].gameObject.transform.position;
			rightTwoStartPosition = rightSR[1].gameObject.transform.position;
		}

		public void CountReset(int count, int index) {
			canMoveLeftContainer = false;
			// Example: 47 gives units 7 and tens 4, -35 gives red 5 and red 3, and 100 or more
			// shows 00.
			if (count >= 0) {
				if (count < 100 && index < 2) {
					rightSR[index].sprite = BlackSprites[count % 10];
					leftSR[index].sprite = BlackSprites[Mathf.FloorToInt(count / 10f)];
				} else {
					rightSR[index].sprite = BlackSprites[0];
					leftSR[index].sprite = BlackSprites[0];
				}
			} else {
				rightSR[index].sprite = RedSprites[Mathf.Abs(count % 10)];
				leftSR[index].sprite = RedSprites[Mathf.FloorToInt(Mathf.Abs(count) / 10f)];
			}
		}

		public void CountSet(int count) {
			int RightNum = Mathf.Abs(count % 10);

			if (count >= 0) rightSR[1].sprite = BlackSprites[RightNum];
			else rightSR[1].sprite = RedSprites[RightNum];

			// The tens slot rolls only when units become 9 on a positive count (19 shows tens 1)
			// or the count is -1 (red 0).
			if (RightNum == 9 && count > 0 || count < 0 && count > -2) {
				canMoveLeftContainer = true;
				if (count >= 0) leftSR[1].sprite = BlackSprites[Mathf.FloorToInt(count / 10f)];
				else leftSR[1].sprite = RedSprites[Mathf.FloorToInt(Mathf.Abs(count) / 10f)];
			}

			StartCoroutine("StepUp", RightContainer);
			if (canMoveLeftContainer) StartCoroutine("StepUp", LeftContainer);
		}

		/// <summary>
		/// Rises at 2 units per second until past the target height, then snaps exactly onto it.
		/// </summary>
		IEnumerator StepUp(GameObject container) {
			float tempY = container.transform.position.y + deltaY;
			while (container.transform.position.y <= tempY) {
				container.transform.Translate(Vector3.up * 2f * Time.deltaTime);
				yield return null;
			}

			container.transform.position = new Vector3(container.transform.position.x,tempY,container.transform.position.z);
			// Only the container named rightContainer triggers the swap, which also swaps the tens
			// slots when they rolled.
			if (container.name == "rightContainer") ExitStepContainer();
		}	

		void ExitStepContainer() {
			rightSR[0].sprite = null;
			rightSR[0].gameObject.transform.position = rightTwoStartPosition;
			temp = rightSR[0]; rightSR[0] = rightSR[1]; rightSR[1] = temp;

			if (canMoveLeftContainer) {
				canMoveLeftContainer = false;

				leftSR[0].sprite = null;
				leftSR[0].gameObject.transform.position = leftTwoStartPosition;
				temp = leftSR[0]; leftSR[0] = leftSR[1]; leftSR[1] = temp;
			}
		}
	}
}
