/*
 * Shows a list of sprites on a UI Image, one per click. Start caches the Image and resets the
 * index to 0, and ClickButton moves to the next sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DollWar_EastFront
{
	public class AbstractButton : MonoBehaviour
	{
		private Image image;

		public Sprite[] buttonSprites;

		public Sprite buttonImage
		{
			get { return image.sprite; }
			set { image.sprite = value; }
		}

		public int currentIndex
		{
			get;
			set;
		}

		protected virtual void Start()
		{
			image = GetComponent<Image>();
			currentIndex = 0;
		}

		public virtual void ClickButton()
		{
			// The index wraps around. With three sprites, clicks go 1, 2, then back to 0.
			if(currentIndex < buttonSprites.Length - 1)
			{
				currentIndex = currentIndex + 1;
			}
			else
			{
				currentIndex = 0;
			}

			buttonImage = buttonSprites[currentIndex];
		}
	}
}
