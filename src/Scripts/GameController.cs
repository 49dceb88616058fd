/*
 * Finds the scene, music, map and data components among this object's children and publishes the
 * scene, map and data ones as static properties for other scripts. It then initializes the scene,
 * music and map components, and Start opens the menu scene.
 */
using UnityEngine;

namespace DollWar_Second
{
	/// <summary>
	/// Required components for this class : SceneController, Music, DataManager, Mapper
	/// </summary>	
	public class GameController : MonoBehaviour
	{
		public static SceneController sceneChanger { get; private set; }
		public static Mapper mapper { get; private set; }
		public static DataManager data { get; private set; }

		public static int MapToLoad { get; set; }
		public static int CountTutorialLevels { get; set; }
		public static int CountMyMapLevels { get; set; }
		public static bool FailConnection { get; set; }

		private Music music;
		#region Monobehaviour
		private void Awake()
		{
			sceneChanger = GetComponentInChildren<SceneController>();
			music = GetComponentInChildren<Music>();
			mapper = GetComponentInChildren<Mapper>();
			data = GetComponentInChildren<DataManager>();
            GameInitialize();
		}

		private void Start()
		{
			sceneChanger.LoadScene("menu_scene");
		}
		#endregion
		private void GameInitialize()
		{
			// GetComponentInChildren returns null when no such child exists, so each component is
			// initialized only if it was found.
			if (sceneChanger != null)
			{
				sceneChanger.Initialize();
			}
			if (music != null)
			{
				music.Initialize();
			}
			if (mapper != null)
			{
				mapper.Initialize();
			}
		}
	}
}
