/*
 * An editor grid button that puts the selected icon's sprite on itself, or cycles its own sprites
 * when no icon is selected. A single-instance icon is hidden while it is placed here and reappears
 * when it is overwritten or cycled away. After each click, the next button is shown only while
 * both the player icon and the teleport icon are inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DollWar_Second;
using UnityEngine.UI;

namespace DollWar_EastFront
{
	public class CellButton : AbstractButton
	{
		EditorManager editor;
		private IconButton icon;
		private bool canBePlayer;

		public int ID
		{
			get; set;
		}
	
		protected override void Start()
		{
			base.Start();

			ID = int.Parse(gameObject.name);
			editor = FindObjectOfType<EditorManager>();

			// Only cells named 60, 62, 64, 66 or 68 accept the Player icon.
			if(gameObject.name == "60"
				|| gameObject.name == "62"
				|| gameObject.name == "64"
				|| gameObject.name == "66"
				|| gameObject.name == "68")
			{
				canBePlayer = true;
			}
		}

		public override void ClickButton()
		{
			// Placing Player on any other cell cancels the selection and returns before the
			// next-button check.
			if(editor.activeIcon && editor.activeIcon.name == "Player" && !canBePlayer)
			{
				editor.None();
				return;
			}
			else
			{
				if(editor.activeIcon)
				{
					buttonImage = editor.activeIcon.buttonImage;

					// A single-instance icon placed here earlier goes back to the palette when
					// this cell is overwritten.
					if(icon && !icon.gameObject.activeSelf)
					{
						icon.gameObject.SetActive(true);
						icon = null;
					}

					if(editor.activeIcon.OneInstance)
					{
						editor.activeIcon.gameObject.SetActive(false);
						icon = editor.activeIcon;
					}

					editor.ResetIcons();
					editor.activeIcon = null;
				}
				else
				{
					base.ClickButton();

					if(icon)
					{
						icon.gameObject.SetActive(true);
						icon = null;
					}
				}
			}

			if(!editor.playerIcon.activeSelf && !editor.teleportIcon.activeSelf)
			{
				if(!editor.nextButton.activeSelf)
				{
					editor.nextButton.SetActive(true);
				}
			}
			else
			{
				if(editor.nextButton.activeSelf)
				{
					editor.nextButton.SetActive(false);
				}
			}
		}
	}
}
