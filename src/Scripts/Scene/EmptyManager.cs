/*
 * On start, immediately sends the game on to the board scene.
 */
using UnityEngine;

namespace DollWar_Second
{
	public class EmptyManager : MonoBehaviour
	{
		private void Start()
		{
			GameController.sceneChanger.LoadScene("board_scene");
		}
	}
}
