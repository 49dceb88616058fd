/*
 * Hooks every LevelButton in the menu to load board_scene with the button's number as
 * GameController.MapToLoad, and splits the button count into main levels and the player's own
 * maps.
 */
using DollWar_EastFront;
using UnityEngine;

namespace DollWar_Second
{
    public class MenuManager : MonoBehaviour
    {
        private void Start()
        {
            LevelButton[] levelButtons = FindObjectsOfType<LevelButton>();
            for (int i = 0; i < levelButtons.Length; i++)
            {
                levelButtons[i].ButtonPushed += OnLevelButton;
            }
            // If Mapper holds ten main levels, the example's fifteen buttons give ten tutorial
            // levels and five map levels.
            GameController.CountTutorialLevels = GameController.mapper.Mainlevels.Length;
            GameController.CountMyMapLevels = levelButtons.Length - GameController.CountTutorialLevels;
        }

        private void OnLevelButton(int number)
        {
            GameController.MapToLoad = number;
            GameController.sceneChanger.LoadScene("board_scene");
        }

        public void OnEditorButton()
        {
            GameController.sceneChanger.LoadScene("editor_scene");
        }
    }
}
