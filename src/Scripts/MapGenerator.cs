/*
 * Builds a level from decrypted text lines, passed in as an array or read from a ".map" file in
 * persistent storage, and then animates it into place. The lines give the size, the step count,
 * two condition indexes, one row of tile characters per map row, an enemy count and the enemy
 * specs. Tiles and enemies are created at height underSreen. MoveDown then staggers one Drop per
 * tile, and the last tile's landing starts DropEnemies, which walks the player onto its start cell
 * and raises MapReady. Initialize must run before any load, because it creates the tile list and
 * fetches the audio source.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DollWar_EastFront
{

    [RequireComponent(typeof(AudioSource))]
	public class MapGenerator : MonoBehaviour
	{
		/// <summary>
		/// Both events are raised directly, so each needs a subscriber before it fires: FailedMap
		/// when a load returns false, and MapReady once the player stands on its start cell.
		/// </summary>
		public event Action
			FailedMap,
			MapReady;
        
		AudioSource mapAudio;
		/// <summary>
		/// Index 0 plays as each tile lands, 1 as each enemy lands and 2 when the player arrives,
		/// so at least three clips are needed.
		/// </summary>
		public AudioClip[] clips;

		public int CountSteps {get;private set;}

		public int indexFirstCondition {get;private set;}
		public int indexSecondCondition {get;private set;}

		public int CountEnemies {get;private set;}

		/// <summary>
		/// Holds only the tiles, not the items spawned on them, and its order sets the drop order.
		/// </summary>
		List<GameObject> mapObjects;
		/// <summary>
		/// Spawn height: at speedDropping 6, a fall from 10 takes about 1.7 seconds.
		/// </summary>
		public float underSreen = 10f; 
		private float speedDropping = 6f;
		private float suspending = 0.1f;
		List<GameObject> allEnemies;

		[Header("                   Cell Pefabs")]
		public GameObject cellPrefab;
		public GameObject horizontalPrefab;
		public GameObject verticalPrefab, leftPrefab, rightPrefab;

		[Header("                   Player's Pefabs")]
		
		public GameObject playerPrefab;
		public GameObject starPrefab;
		public GameObject hiddenPrefab;
		public GameObject boxPrefab;
		public GameObject suitPrefab;
		public GameObject mishkaPrefab;
		public GameObject teleportPrefab;

		[Header("                   Enemie's Pefabs")]

		public GameObject moosePrefab;
		public GameObject pigFirePrefab,
		wolfPrefab,
		cannonPrefab,
		foxPrefab,
		tankPrefab,
		motoPrefab,
		rabbitPrefab,
		dinoPrefab;
		
		public Player GetPlayer {get; private set;}
		public Mishka GetMishka {get; private set;}
		public Teleport GetTeleport {get; private set;}
		public Suit GetSuit {get; private set;}

		/// <summary>
		/// Set by the 'P' tile; MakePlayer reads its PosID, so each map needs a 'P' tile.
		/// </summary>
		Cell playerCell;

		public void Initialize()
		{
			mapAudio = GetComponent<AudioSource>();
			mapObjects = new List<GameObject>();
		}

		public void LoadMap(string[] level) {
			if ( LoadMapObjects(level) ) StartCoroutine("MoveDown"); else  FailedMap();

		}
		public void LoadMap(string mapName) {
			if ( LoadMapObjects(mapName) ) StartCoroutine("MoveDown"); else  FailedMap();
		}

		/// <summary>
		/// The row index becomes x and the character index becomes z. For example, 'o' at row 2,
		/// column 5 is spawned at (2, 10, 5). Items use groundPosition with y 0, so they sit on the
		/// ground while their cell falls onto them. 'x' leaves a gap and unknown characters are
		/// skipped.
		/// </summary>
		void CreateMapObjects(int index, int column, string line) {
			Vector3 v = Vector3.zero;
			Vector3 groundPosition = Vector3.zero;

			for (int i = 0; i < column; i++)
			{
				v.x = index;
				v.y = underSreen;
				v.z = i;

				groundPosition.x = v.x;
				groundPosition.z = v.z;

				switch (line[i])
				{
					case 'x': 
						break;

					case 'o':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						break;

					case '-':
						mapObjects.Add(Instantiate(horizontalPrefab,v,horizontalPrefab.transform.rotation,transform));
						break;

					case '|':
						mapObjects.Add(Instantiate(verticalPrefab,v,Quaternion.identity,transform));
						break;

					case 'L':
						mapObjects.Add(Instantiate(leftPrefab,v,leftPrefab.transform.rotation,transform));
						break;

					case 'R':
						mapObjects.Add(Instantiate(rightPrefab,v,rightPrefab.transform.rotation,transform));
						break;

					case 'P':
						GameObject cell = Instantiate(cellPrefab, v, cellPrefab.transform.rotation, transform);
						mapObjects.Add(cell);
						playerCell = cell.GetComponent<Cell>();
						// Runs the cell's own setup now, so MakePlayer can read its PosID in this
						// same call rather than after Unity calls Start later.
						playerCell.Start();
						break;
					
					case 'Z':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						Instantiate(starPrefab,groundPosition, Quaternion.identity, transform);
						break;

					case 'S':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						GetSuit = Instantiate(suitPrefab,groundPosition,Quaternion.identity, transform).GetComponent<Suit>();
						break;
						
					case 'M':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						GetMishka = Instantiate(mishkaPrefab,groundPosition,Quaternion.identity, transform).GetComponent<Mishka>();
						break;

					case 'H':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						Instantiate(hiddenPrefab,groundPosition, Quaternion.identity, transform);
						break;
					
					case 'B':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						Instantiate(boxPrefab,groundPosition, boxPrefab.transform.rotation, transform);
						break;

					case 'T':
						mapObjects.Add(Instantiate(cellPrefab,v,Quaternion.identity,transform));
						GetTeleport = Instantiate(teleportPrefab,groundPosition,Quaternion.identity, transform).GetComponent<Teleport>();
						break;
				}
			}
		}

		bool LoadMapObjects(string[] level) {

			string  line = string.Empty;
			int rows = 0, columns = 0;
				
				line = DollWar_Second.GameController.data.Decrypt(level[0]);		
				rows = int.Parse(line.Split('X')[0]);
				columns = int.Parse(line.Split('X')[1]);

				CountSteps = int.Parse(DollWar_Second.GameController.data.Decrypt(level[1]));

				line = DollWar_Second.GameController.data.Decrypt(level[2]);
				indexFirstCondition = int.Parse(line.Split('+')[0]);
				indexSecondCondition = int.Parse(line.Split('+')[1]);

				for (int i = 3; i < rows+3; i++) {
					line = DollWar_Second.GameController.data.Decrypt(level[i]);
					CreateMapObjects(i-3,columns,line);
				}
				
				CountEnemies = int.Parse(DollWar_Second.GameController.data.Decrypt(level[rows+3]));
				allEnemies = new List<GameObject>();
				
				 // Reads enemies until the array ends, not CountEnemies times.
				 for (int j = rows+4; j < level.Length; j++) {
					line = DollWar_Second.GameController.data.Decrypt(level[j]);
					MakeEnemy(line.Split('_')[0],line.Split('_')[1],line.Split('_')[2]);
			 	 }

				 MakePlayer(playerCell);

			 return true;
		}

		/// <summary>
		/// Uses the same line layout as the array loader, but reads exactly CountEnemies enemy
		/// lines. Only an IOException, which includes a missing file, makes it return false; parse
		/// errors propagate.
		/// </summary>
		bool LoadMapObjects(string mapName) {
			
			try {
				string  line = string.Empty;
				int rows = 0, columns = 0;
				
				string file = Application.persistentDataPath + "/" + mapName + ".map";	
				System.IO.StreamReader reader = new System.IO.StreamReader (file);

					line = DollWar_Second.GameController.data.Decrypt(reader.ReadLine());					
					rows = int.Parse(line.Split('X')[0]);
					columns = int.Parse(line.Split('X')[1]);
					line = string.Empty;

					CountSteps = int.Parse(DollWar_Second.GameController.data.Decrypt(reader.ReadLine()));

					line = DollWar_Second.GameController.data.Decrypt(reader.ReadLine());
					indexFirstCondition = int.Parse(line.Split('+')[0]);
					indexSecondCondition = int.Parse(line.Split('+')[1]);
					line = string.Empty;

					for (int i = 0; i < rows; i++) {
						line = DollWar_Second.GameController.data.Decrypt(reader.ReadLine());
						CreateMapObjects(i,columns,line);
					}
					
					CountEnemies = int.Parse(DollWar_Second.GameController.data.Decrypt(reader.ReadLine()));
					allEnemies = new List<GameObject>();
					
				 	for (int i = 0; i < CountEnemies; i++) {
						line = DollWar_Second.GameController.data.Decrypt(reader.ReadLine());
						MakeEnemy(line.Split('_')[0],line.Split('_')[1],line.Split('_')[2]);
			 		 }

				 MakePlayer(playerCell);
				
				reader.Close();
			return true;
			}
			catch (System.IO.IOException) {
				return false;
			}
		}

		/// <summary>
		/// Starts the tile drops suspending seconds apart; with 40 tiles, the last starts after 3.9
		/// seconds.
		/// </summary>
		IEnumerator MoveDown() {
				for (int i = 0; i < mapObjects.Count; i++) {
					StartCoroutine("Drop",i);
					yield return new WaitForSeconds(suspending);
				}
		}

		/// <summary>
		/// Moves down by frame time until y reaches 0, then snaps to exactly 0 to remove overshoot.
		/// </summary>
		IEnumerator Drop(int index) {
					
				while (mapObjects[index].transform.position.y > 0) {						
					mapObjects[index].transform.Translate(Vector3.down * speedDropping * Time.deltaTime);
					yield return null;
				}

				mapObjects[index].transform.position = new Vector3(mapObjects[index].transform.position.x,
				0f, mapObjects[index].transform.position.z);

				mapAudio.PlayOneShot(clips[0]);
				// Every tile falls the same distance at the same speed, so the last-started one
				// lands last and hands over to the enemies. An empty map never gets here.
				if (index == mapObjects.Count-1) StartCoroutine("DropEnemies");
		}

		/// <summary>
		/// Enemies fall one at a time, each waiting for the previous one to land. Then the player
		/// steps onto its cell over 1.2 seconds, and MapReady fires once the positions match.
		/// </summary>
		IEnumerator DropEnemies() {
			
			for (int i = 0; i < allEnemies.Count; i++) {

				while (allEnemies[i].transform.position.y > 0) {						
					allEnemies[i].transform.Translate(Vector3.down * speedDropping * Time.deltaTime);
					yield return null;
				}

				allEnemies[i].transform.position = new Vector3(allEnemies[i].transform.position.x, 0,
				allEnemies[i].transform.position.z);

				mapAudio.PlayOneShot(clips[1]);
				allEnemies[i].GetComponent<BaseAI>().Shadow();
			}
			GetPlayer.Shadow();
			GetPlayer.Step(playerCell,1.2f,0f,iTween.EaseType.linear);

			while (GetPlayer.PosID!= playerCell.PosID) {
				yield return null;
			}
			
			mapAudio.PlayOneShot(clips[2]);
			MapReady();
		}

		/// <summary>
		/// Takes a spec of the form "type_rotation_id", with the rotation about the up axis. For
		/// example, "wolf_left_34" puts a wolf at x 3, z 4, turned 180°.
		/// </summary>
		void MakeEnemy(string who, string rot, string id) {
			Vector3 v = Vector3.zero;
			GameObject prefab = null;
			float angle = 0;

			switch (who)
			{
				case "moose": prefab = moosePrefab; break;
				case "pigfire": prefab = pigFirePrefab; break;
				case "wolf": prefab = wolfPrefab; break;
				case "cannon": prefab = cannonPrefab; break;
				case "fox": prefab = foxPrefab; break;
				case "tank": prefab = tankPrefab; break;
				case "moto": prefab = motoPrefab; break;
				case "rabbit": prefab = rabbitPrefab; break;
				case "dino": prefab = dinoPrefab; break;
				default: break;
			}
			switch (rot)
			{
				case "right": angle = 0f; break;
				case "forward": angle = 90f; break;
				case "left": angle = 180f; break;
				case "back": angle = 270f; break;
				default: break;
			}
			// A one-character id gives x 0 and z equal to that digit. Otherwise only the first two
			// characters are read, as single digits.
			if (id.Length < 2) {
				v.x = 0;
				v.z = int.Parse(id);
			}
			else {
				v.x = int.Parse(id[0].ToString());
				v.z = int.Parse(id[1].ToString());
			}
			v.y = underSreen;
			allEnemies.Add(Instantiate(prefab, v, Quaternion.AngleAxis(angle, Vector3.up), transform));
		}

		/// <summary>
		/// Spawns the player off the start cell's PosID. 60 gives (6, 0, -2) and 68 gives (6, 0,
		/// 10); any other value gives x 8 with z equal to PosID minus 60, so 63 gives (8, 0, 3).
		/// </summary>
		void MakePlayer(Cell cell) {
			Vector3 v = new Vector3(6f,0f,0f);

			if (cell.PosID == 60) {
				v.z = -2;
			} else if (cell.PosID == 68) {
				v.z = 10;
			}
			else {
				v.x = 8f;
				v.z = cell.PosID - 60;
			}

			GetPlayer = Instantiate(playerPrefab, v, playerPrefab.transform.rotation, transform).GetComponent<Player>();
		}
	}
}
