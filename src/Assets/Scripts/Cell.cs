/*
 * A board cell tracks what stands on it through trigger overlaps. An entering occupant sets whoOn,
 * usually recolors the cell with materials[1] and receives this cell's PosID. A player or enemy
 * leaving returns the cell to Empty and materials[0]. Hovering swaps the cursor, and a click
 * raises ClickCell with this cell. Each overlapping bridge is recorded once, together with the
 * position ID of the cell beyond it. A Hidden status blocks the player and enemy handlers from
 * changing whoOn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DollWar_Second;
using UnityEngine.SceneManagement;

namespace DollWar_EastFront
{
	public enum CellStatus
	{
		Empty,
		Player,
		Enemy,
		Dog,
		Box,
		Suit,
		Hidden,
		Mishka,
		Teleport
	}

	public class Cell : Subject
	{
		public CellStatus whoOn;
		private Suit suit;
		/// <summary>
		/// Set the first time a Suit enters and never cleared here. After that, a player leaving
		/// shows the suit again instead of emptying the cell.
		/// </summary>
		private bool suited;
		// Для отображения перекрашивания клеток
		public MeshRenderer Rend;
		// 0 - обычный материал клетки; 1 - материал цвета
		public Material[] materials;
		private Vector2 hotSpot = Vector2.zero;
		public Texture2D cursorTarget;
		public Texture2D cursorDefault;
		private CursorMode cursorMode = CursorMode.Auto;

		// для игровых механизмов
		public List<int> ListChainedCells;
		public List<Bridge> MyBridges;
		private Bridge bridge;
		private BaseAI enemy;
		private Player player;
		/// <summary>
		/// Raised by OnMouseDown. With no subscribers, a click does nothing.
		/// </summary>
		public event Action<Cell> ClickCell;

		private void OnMouseEnter()
		{
			Cursor.SetCursor(cursorTarget, hotSpot, cursorMode);
		}

		private void OnMouseExit()
		{
			Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
		}

		private void OnMouseDown()
		{
			if(ClickCell != null)
			{
				
				ClickCell(this);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			switch(other.tag)
			{
				case "Bridge":
					bridge = other.GetComponent<Bridge>();
					// Both Start methods are called directly here, before the bridge's PosID is
					// read below.
					Start();//while sync
					bridge.Start();//while sync
					// Bridges are matched by PosID, so a repeated trigger from the same bridge
					// adds nothing.
					if(bridge && !MyBridges.Exists(b => b.PosID == bridge.PosID))
					{
						MyBridges.Add(bridge);
						int posId;
						// Mirrors this cell through the bridge. For example, cell 10 with a bridge
						// at 15 chains to 15 - 10 + 15 = 20.
						posId = bridge.PosID - PosID + bridge.PosID;
						ListChainedCells.Add(posId);
						bridge = null;
					}
					break;
				case "Player":
					if(whoOn != CellStatus.Hidden)
					{
						Rend.sharedMaterial = materials[1];
						whoOn = CellStatus.Player;
					}
					// The Player component is looked up on the first player entry and reused
					// afterwards.
					if(!player)
					{
						player = other.GetComponent<Player>();
					}
					player.PosID = PosID;
					//Растоновка счетчика хода, решается просто: хцд клетки, через указанный шаг, регистрируем
					player.playerTrace[2] = player.playerTrace[1];
					player.playerTrace[1] = player.playerTrace[0];
					player.playerTrace[0] = this;
					break;
				case "Hidden":
					Rend.sharedMaterial = materials[1];
					whoOn = CellStatus.Hidden;
					break;
				case "Box":
					Rend.sharedMaterial = materials[1];
					whoOn = CellStatus.Box;
					other.GetComponent<Box>().PosID = this.PosID;
					break;
				case "Mishka":
					whoOn = CellStatus.Mishka;
					Rend.sharedMaterial = materials[1];
					// FindObjectOfType returns a Mishka found in the scene, not necessarily the
					// colliding object.
					FindObjectOfType<Mishka>().PosID = this.PosID;
					break;
				case "Suit":
					whoOn = CellStatus.Suit;
					Rend.sharedMaterial = materials[1];
					if(!suit)
					{
						suit = FindObjectOfType<Suit>();
					}
					suit.PosID = this.PosID;
					if(!suited)
					{
						suited = true;
					}
					break;
				case "Teleport":
					whoOn = CellStatus.Teleport;
					other.GetComponent<Teleport>().PosID = this.PosID;
					break;
				case "Enemy":
					// An enemy already on the cell leaves its material alone. A Hidden cell keeps
					// its status but still passes its PosID and itself to the enemy.
					if(whoOn != CellStatus.Hidden && whoOn != CellStatus.Enemy)
					{
						whoOn = CellStatus.Enemy;
						Rend.sharedMaterial = materials[1];
					}
					enemy = other.GetComponent<BaseAI>();
					enemy.PosID = PosID;
					enemy.myCell = this;
					enemy = null;
					break;
				default:
					break;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			switch(other.tag)
			{
				case "Player":
					if(whoOn != CellStatus.Hidden)
					{
						if(suited)
						{
							// Once a suit has been here, the cell keeps its Player status and
							// color when the player leaves.
							suit.gameObject.SetActive(true);
						}
						else
						{
							Rend.sharedMaterial = materials[0];
							whoOn = CellStatus.Empty;
						}
					}
					break;
				case "Enemy":
					// An enemy leaving does not clear a cell marked Player or Hidden.
					if(whoOn != CellStatus.Hidden && whoOn != CellStatus.Player)
					{
						whoOn = CellStatus.Empty;
						Rend.sharedMaterial = materials[0];
					}

					break;
				default:
					break;
			}
		}
	}
}
