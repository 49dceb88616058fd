/*
 * Runs one board. Start picks the map to load, and the MapReady handler takes the player, cells,
 * enemies, boxes and stars, wires their events and opens input. A click on a linked cell moves the
 * player; a coroutine waits for that move to end, and then the enemies act one at a time, each
 * exitEnemyTurn calling OnNextEnemy for the next. After the last enemy, the victory conditions are
 * checked and input reopens. The finished flag stops the enemy chain and keeps GameOver from
 * acting once the level has ended.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DollWar_Second;

namespace DollWar_EastFront
{
	/// <summary>
	/// Required components for this class : MapGenerator, Counter (in children)
	/// </summary>
	public class BoardManager : MonoBehaviour
	{
		public Player player { get; private set; }
		public List<Cell> AllCells { get; private set; }
		public List<BaseAI> AllEnemies { get; private set; }
		public List<Box> AllBoxes { get; private set; }
		public Teleport teleport { get; private set; }
		public Mishka mishka { get; private set; }
		public Suit suit { get; private set; }

		private MapGenerator map;
		private Counter counter;
		private EditorManager editor;
		private List<Star> stars;
		private List<BaseAI> enemiesTurn;
		private int indexEnemy;
		private int countMoves;
		private bool playerCanMove;
		private bool finished;

		private void Start()
		{
			map = GetComponent<MapGenerator>();
			counter = GetComponentInChildren<Counter>();
			editor = FindObjectOfType<EditorManager>();

			// Handlers are attached before LoadMap, so the events raised for this load have a
			// receiver.
			map.Initialize();
			map.MapReady += OnMapReady;
			map.FailedMap += OnFailedMap;

			if (editor)
			{
				// The editor always plays levelZero; otherwise MapToLoad is 1-based, so with ten
				// main levels map 3 reads Mainlevels[2] and map 12 loads by the name "12".
				map.LoadMap(GameController.mapper.levelZero.ToArray());
			}
			else if (GameController.MapToLoad <= GameController.CountTutorialLevels)
			{
				map.LoadMap(GameController.mapper.Mainlevels[GameController.MapToLoad - 1]);
			}
			else
			{
				map.LoadMap(GameController.MapToLoad.ToString());
			}
		}

		private void OnMapReady()
		{
			player = map.GetPlayer;
			mishka = map.GetMishka;
			suit = map.GetSuit;
			teleport = map.GetTeleport;

			AllCells = new List<Cell>(FindObjectsOfType<Cell>());
			for (int i = 0; i < AllCells.Count; i++)
			{
				AllCells[i].ClickCell += OnClickCell;
			}
			// Enemies act in ascending orderToExecute.
			AllEnemies = FindObjectsOfType<BaseAI>().OrderBy(e => e.orderToExecute).ToList();
			for (int i = 0; i < AllEnemies.Count; i++)
			{
				AllEnemies[i].exitEnemyTurn += OnNextEnemy;
			}
			AllBoxes = new List<Box>(FindObjectsOfType<Box>());
			stars = new List<Star>(FindObjectsOfType<Star>());
			for (int i = 0; i < stars.Count; i++)
			{
				stars[i].TakeStar += OnTakeStar;
				stars[i].LooseStar += OnLooseStar;
			}
			player.ToGameOver += GameOver;

			counter.CountReset(map.CountSteps, 0);
			if (mishka)
			{
				mishka.SetHearts();
			}
			// Checked once at the start, so a map whose conditions already hold opens the exit
			// before the first move.
			IsVictory();
			playerCanMove = true;
		}

		////////////////// PLAYER TURN ///////////////////////
		private void OnClickCell(Cell cell)
		{
			// A click counts only while input is open and when the cell is chained to the player's
			// current cell.
			if (!playerCanMove || !cell.ListChainedCells.Contains(player.PosID))
			{
				return;
			}
			player.EndMyTurn = false;
			if (player.playerTurn(cell))
			{
				playerCanMove = false;
				countMoves++;
				// The counter shows the steps left, e.g. after 3 moves with 8 allowed steps it
				// shows 5.
				counter.CountSet(map.CountSteps - countMoves);
				StartCoroutine(PlayerTurn());
			}
		}

		private IEnumerator PlayerTurn()
		{
			while (!player.EndMyTurn)
			{
				yield return null;
			}
			// Cleared so the next turn waits afresh.
			player.EndMyTurn = false;

			if (!finished)
			{
				// A copy is walked so that enemies removed from AllEnemies during the round do not
				// shift positions; starting at −1 makes the first call land on index 0.
				enemiesTurn = new List<BaseAI>(AllEnemies);
				indexEnemy = -1;
				OnNextEnemy();
			}
		}

		////////////////// ENEMIES TURN //////////////////////
		public void OnNextEnemy()
		{
			// Skips enemies no longer in AllEnemies: with [A, B, C] and B removed during A's turn,
			// the index goes to 1 and then 2, so C acts next.
			do
			{
				indexEnemy++;
			}
			while (indexEnemy < enemiesTurn.Count && !AllEnemies.Contains(enemiesTurn[indexEnemy]));

			// Checked after advancing, so a finished level stops the chain.
			if (finished)
			{
				return;
			}
			if (indexEnemy >= enemiesTurn.Count)
			{
				IsVictory();
				playerCanMove = true;
				return;
			}

			BaseAI enemy = enemiesTurn[indexEnemy];
			// The turn goes either to the alert or to EnemyTurn, never both; the round goes on
			// when that enemy raises exitEnemyTurn.
			if (enemy.CanAlert())
			{
				enemy.SetAlert();
			}
			else
			{
				enemy.EnemyTurn();
			}
		}

		////////////////// VICTORY ///////////////////////////
		public void IsVictory()
		{
			// Both conditions must hold, and an index of 0 or any unlisted index counts as true;
			// this class never switches the teleport back off.
			if (Condition(map.indexFirstCondition) && Condition(map.indexSecondCondition))
			{
				teleport.Activated = true;
			}
		}

		// EditorManager's VictoryConditions
		private bool Condition(int index)
		{
			switch (index)
			{
				case 1:
					return stars.Count == 0;
				case 2:
					return player.littleMishka;
				case 3:
					return countMoves >= 10;
				case 4:
					return AllEnemies.Count == 0;
				case 5:
					// Instantiate names clones after the prefab with "(Clone)" added, e.g.
					// "moose(Clone)".
					return !AllEnemies.Exists(e => e.name == map.moosePrefab.name + "(Clone)");
				case 6:
					return !AllEnemies.Exists(e => e.GetComponent<Dino>());
				default:
					return true;
			}
		}

		private void OnTakeStar(GameObject star)
		{
			// The star is removed from the list before its object is destroyed, so condition 1
			// sees the new count in the IsVictory call below.
			stars.Remove(star.GetComponent<Star>());
			Destroy(star);
			GameController.data.CountStars++;
			IsVictory();
		}

		private void OnLooseStar()
		{
			// Losing a star ends the game only when one of the conditions needs all stars.
			if (map.indexFirstCondition == 1 || map.indexSecondCondition == 1)
			{
				GameOver();
			}
		}

		public void LevelComplete()
		{
			// Set without any check, so a later GameOver returns at once.
			finished = true;
			if (editor)
			{
				editor.UpDown(false, true);
			}
			else
			{
				GameController.sceneChanger.LoadScene("menu_scene");
			}
		}

		public void GameOver()
		{
			if (finished)
			{
				return;
			}
			finished = true;
			if (editor)
			{
				editor.UpDown(false);
			}
			else
			{
				GameController.sceneChanger.LoadScene("empty_scene");
			}
		}

		private void OnFailedMap()
		{
			if (editor)
			{
				editor.UpDown(false);
			}
			else
			{
				GameController.sceneChanger.LoadScene("menu_scene");
			}
		}
	}
}
