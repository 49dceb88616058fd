/*
 * A locked editor button that opens when the star count covers the price shown in its child Text.
 * Opening spends the stars and saves the new count. It also marks this button's slot in the saved
 * ClosedButtons string with "O", refreshes the star display and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using DollWar_Second;

namespace DollWar_EastFront
{
	public class CloseButton : MonoBehaviour
	{
		private int cost;
		private EditorManager editor;
		private Text textCost;

		private void Start()
		{
			editor = FindObjectOfType<EditorManager>();
			textCost = GetComponentInChildren<Text>();
			cost = int.Parse(textCost.text);
		}

		public void OnOpenButton()
		{
			if(cost <= editor.countStars)
			{
				editor.countStars -= cost;
				// -----  сохранить -------
				GameController.data.CountStars = editor.countStars;
                int index = System.Array.IndexOf(editor.closedButtons, gameObject);
                // The button's index in editor.closedButtons picks the character to replace. For
                // example, index 2 turns "XXX" into "XXO".
                GameController.data.ClosedButtons = GameController.data.ClosedButtons.Remove(index, 1).Insert(index, "O");

                // Single-digit counts get a leading space.
                if (editor.countStars < 10)
				{
					editor.countStarsText.text = " " + editor.countStars.ToString();
				}
				else
				{
					editor.countStarsText.text = editor.countStars.ToString();
				}

				if(editor.countStars < 1)
				{
					editor.countStarsText.color = Color.red;
				}	

				gameObject.SetActive(false);
			}
		}
	}
}
