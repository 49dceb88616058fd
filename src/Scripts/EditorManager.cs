/*
 * Runs the in-game map editor scene, which takes the user through three panels: laying out cells
 * and bridges, picking victory conditions and a step limit, and choosing a slot to save the map
 * into. OnNextButton moves forward only when the panel's check passes: CheckMapOne checks the
 * layout and records which special pieces exist, and CheckMapTwo matches the chosen conditions
 * against those flags. TempSaveMap then encodes the board into the shared
 * GameController.mapper.levelZero list and UpDown(true) spawns the board prefab. Only
 * UpDown(false, true) opens the save panel, where SaveMap writes levelZero to a file and the
 * Succes coroutine resets to the first panel.
 */
using DollWar_EastFront;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace DollWar_Second
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(Animator))]
    public class EditorManager : MonoBehaviour
    {
        /// <summary>
        /// Both components are guaranteed by the RequireComponent attributes, so Start can fetch
        /// them without null checks.
        /// </summary>
        AudioSource sound;
        Animator anim;

        public AudioClip[] audioClips;
        public GameObject buttonPanel;
        public GameObject conditionPanel;
        public GameObject saveMapPanel;
        public GameObject alertPanel;
        public GameObject succecsPanel;
        /// <summary>
        /// One shared one-second delay, used by both the success and the alert coroutines.
        /// </summary>
        WaitForSeconds wait;
        IconButton[] icons;
        public IconButton activeIcon { get; set; }
        public GameObject playerIcon;
        public Text countStarsText;
        public GameObject[] closedButtons;
        /// <summary>
        /// Scratch buffer used only while Start reads the closed-button flags, then released.
        /// </summary>
        char[] tempChars;

        #region Win conditions
        /// <summary>
        /// The index into this array is what the condition fields, CheckMapTwo and the saved header
        /// all use, so the order of entries must not change.
        /// </summary>
        private string[] VictoryConditions;
        public Text firstCondText;
        public Text secondCondText;
        public GameObject secondCondBtn;
        public int countStars { get; set; }
        public int FirstCondIndex { get; set; }
        public int SecondCondIndex { get; set; }

        /// <summary>
        /// Set by CheckMapOne from the pieces on the board and read by CheckMapTwo, so CheckMapOne
        /// must run first.
        /// </summary>
        private bool isMishka = false;
        private bool isDino = false;
        private bool isMoose = false;
        private bool isStar = false;
        #endregion

        #region Steps
        public Text stepTextNumber;
        public int stepNumber { get; set; }
        #endregion

        #region Map number
        private List<CellButton> allCells;
        private List<BridgeButton> allBridges;

        /// <summary>
        /// Filled by CheckMapOne with only the non-default cells and bridges; CheckMapTwo reuses
        /// the cell list.
        /// </summary>
        private List<CellButton> currentAllCells = new List<CellButton>();
        private List<BridgeButton> currentAllBridges = new List<BridgeButton>();

        /// <summary>
        /// The two end cells of the bridge currently being checked in CheckMapOne.
        /// </summary>
        private CellButton one;
        private CellButton two;

        public Text mapTextNumber;
        public Text succecsText;
        public int mapNumber { get; set; }
        #endregion

        public GameObject teleportIcon;
        public GameObject nextButton;

        /// <summary>
        /// Read in row-major order by TempSaveMap, so it must hold at least row * column buttons in
        /// that order.
        /// </summary>
        public AbstractButton[] AllButtons;
        public GameObject boardPrefab;
        GameObject board;

        /// <summary>
        /// Grid size written into the saved header, for example "7X9".
        /// </summary>
        public int row = 7;
        public int column = 9;

        /// <summary>
        /// Bounds of the user map slots, which come after the tutorial levels in the numbering.
        /// </summary>
        int firstMapIndex;
        int lastMapIndex = 0;

        /// <summary>
        /// Enemy records gathered during TempSaveMap; cleared at the end so the next save starts
        /// empty.
        /// </summary>
        List<string> lines = new List<string>();

        void Start()
        {
            // Shows an ad through Unity Advertisements before the editor is set up.
            Advertisement.Show();
            sound = GetComponent<AudioSource>();
            anim = GetComponent<Animator>();

            nextButton.SetActive(false);

            buttonPanel.SetActive(true);
            conditionPanel.SetActive(false);
            saveMapPanel.SetActive(false);

            wait = new WaitForSeconds(1.0f);

            icons = FindObjectsOfType<IconButton>();
            for (int i = 0; i < icons.Length; i++)
            {
                // Each icon's ActiveIcon event is routed to OnActiveIcon, which resets the whole
                // icon set.
                icons[i].ActiveIcon += OnActiveIcon;
            }
            VictoryConditions = new string[]
            {
                "None",
                "Collect all stars",
                "Saving Mishka",
                "10 steps to survive",
                "Kill them all!",
                "Kill general Moose",
                "Kill T-Rex"
            };
            // For example, with 5 tutorial levels and 10 user levels, the slots run from 6 to 15.
            firstMapIndex = GameController.CountTutorialLevels + 1;
            lastMapIndex = GameController.CountMyMapLevels + GameController.CountTutorialLevels;

            mapNumber = firstMapIndex;
            mapTextNumber.text = mapNumber.ToString();

            stepNumber = 5;

            FirstCondIndex = 0;
            SecondCondIndex = 0;
            firstCondText.text = VictoryConditions[FirstCondIndex];
            secondCondText.text = VictoryConditions[SecondCondIndex];

            allCells = new List<CellButton>(FindObjectsOfType<CellButton>());
            allBridges = new List<BridgeButton>(FindObjectsOfType<BridgeButton>());

            countStars = GameController.data.CountStars;

            // A leading space pads single digits so the label keeps two characters.
            if (countStars < 10)
            {
                countStarsText.text = " " + countStars.ToString();
            }
            else
            {
                countStarsText.text = countStars.ToString();
            }
            if (countStars < 1)
            {
                countStarsText.color = Color.red;
            }
            // Each 'O' at position i hides closedButtons[i]. The string must be at least as long
            // as closedButtons, or indexing throws.
            tempChars = GameController.data.ClosedButtons.ToCharArray();
            for (int i = 0; i < closedButtons.Length; i++)
            {
                if (tempChars[i] == 'O')
                {
                    closedButtons[i].SetActive(false);
                }
            }
            tempChars = null;
        }

        public void OnClickButton()
        {
            sound.PlayOneShot(audioClips[0]);
        }

        public void BackButton()
        {
            GameController.sceneChanger.LoadScene("menu_scene");
        }

        /// <summary>
        /// Acts as a wizard step: the panel that is active decides which check runs and what comes
        /// next.
        /// </summary>
        public void OnNextButton()
        {
            if (buttonPanel.activeSelf)
            {
                if (CheckMapOne())
                {
                    buttonPanel.SetActive(false);
                    conditionPanel.SetActive(true);
                    saveMapPanel.SetActive(false);
                }
                else
                {
                    Alert();
                }

            }
            else if (conditionPanel.activeSelf)
            {
                if (CheckMapTwo())
                {
                    // TempSaveMap always returns true, so on success the encoded map is ready in
                    // levelZero before the board is spawned.
                    if (TempSaveMap())
                    {
                        UpDown(true);
                    }
                    else
                    {
                        Alert();
                    }

                }
                else
                {
                    Alert();
                }
            }
            else if (saveMapPanel.activeSelf)
            {
                if (SaveMap(mapNumber))
                {
                    // The coroutine is started by its name as a string, so renaming Succes breaks
                    // this call without a compile error.
                    StartCoroutine("Succes");
                }
                else
                {
                    Alert();
                }
            }
        }

        IEnumerator Succes()
        {
            succecsPanel.SetActive(true);
            succecsText.text = "map was successfully saved in " + mapNumber.ToString() + " cell";
            yield return wait;
            succecsPanel.SetActive(false);
            buttonPanel.SetActive(true);
            conditionPanel.SetActive(false);
            saveMapPanel.SetActive(false);
        }
        /// <summary>
        /// Steps back one panel; from the first panel it leaves the editor for the menu scene.
        /// </summary>
        public void OnBackButton()
        {
            if (buttonPanel.activeSelf)
            {
                GameController.sceneChanger.LoadScene("menu_scene");
            }
            else if (conditionPanel.activeSelf)
            {
                conditionPanel.SetActive(false);
                buttonPanel.SetActive(true);
            }
            else if (saveMapPanel.activeSelf)
            {
                conditionPanel.SetActive(true);
                buttonPanel.SetActive(false);
                saveMapPanel.SetActive(false);
            }
        }

        private void Alert()
        {
            StartCoroutine("WrongMap");
        }

        /// <summary>
        /// Plays the error clip and shows the alert for one second, then returns to the layout
        /// panel.
        /// </summary>
        IEnumerator WrongMap()
        {
            sound.PlayOneShot(audioClips[2]);
            alertPanel.SetActive(true);
            yield return wait;
            alertPanel.SetActive(false);
            conditionPanel.SetActive(false);
            buttonPanel.SetActive(true);
        }

        /// <summary>
        /// Checks the layout. Every placed cell needs an adjacent placed bridge, and every bridge
        /// needs cells at both ends. It also sets the piece flags CheckMapTwo depends on.
        /// </summary>
        private bool CheckMapOne()
        {
            // Flags are cleared first so a piece removed since the last check no longer counts.
            isMishka = false;
            isDino = false;
            isMoose = false;
            isStar = false;
            currentAllCells.Clear();
            for (int i = 0; i < allCells.Count; i++)
            {
                if (allCells[i].buttonImage.name != "default")
                {
                    currentAllCells.Add(allCells[i]);
                }
            }

            currentAllBridges.Clear();
            for (int i = 0; i < allBridges.Count; i++)
            {
                if (allBridges[i].buttonImage.name != "default")
                {
                    currentAllBridges.Add(allBridges[i]);
                }
            }

            foreach (var cell in currentAllCells)
            {
                // IDs use a row stride of 10, so the eight neighbours are ±1, ±10, ±9 and ±11. For
                // example, cell 23 needs a bridge at one of 22, 24, 13, 33, 12, 34, 14 or 32.
                if ((currentAllBridges.FindAll(d => d.ID == cell.ID + 1 || d.ID == cell.ID - 1
                    || d.ID == cell.ID + 10 || d.ID == cell.ID - 10 || d.ID == cell.ID + 11
                    || d.ID == cell.ID - 11 || d.ID == cell.ID + 9 || d.ID == cell.ID - 9)).Count < 1)
                {
                    return false;
                }
                else
                {
                    if (cell.buttonImage.name == "bear_white")
                    {
                        isMishka = true;
                    }
                    else if (cell.buttonImage.name.Split('_')[0] == "dino")
                    {
                        isDino = true;
                    }
                    else if (cell.buttonImage.name.Split('_')[0] == "moose")
                    {
                        isMoose = true;
                    }
                    else if (cell.buttonImage.name == "star_white" && !isStar)
                    {
                        isStar = true;
                    }
                }
            }
            // A placed Mishka forces the first condition to "Saving Mishka", even if the bridge
            // check below later fails.
            if (isMishka)
            {
                FirstCondIndex = 2;
                firstCondText.text = VictoryConditions[FirstCondIndex];
            }
            foreach (var item in currentAllBridges)
            {
                one = null;
                two = null;
                switch (item.buttonImage.name)
                {
                    // Each orientation has its own ID offset to its two end cells, and these case
                    // strings must match the sprite names exactly, including "diaginal_left".
                    case "horizontal":
                        one = currentAllCells.Find(c => c.ID == item.ID + 1);
                        two = currentAllCells.Find(c => c.ID == item.ID - 1);
                        if (!one)
                        {
                            return false;
                        }
                        if (!two)
                        {
                            return false;
                        }
                        break;
                    case "vertical":
                        one = currentAllCells.Find(c => c.ID == item.ID + 10);
                        two = currentAllCells.Find(c => c.ID == item.ID - 10);
                        if (!one)
                        {
                            return false;
                        }
                        if (!two)
                        {
                            return false;
                        }
                        break;
                    case "diagonal_right":
                        one = currentAllCells.Find(c => c.ID == item.ID + 9);
                        two = currentAllCells.Find(c => c.ID == item.ID - 9);
                        if (!one)
                        {
                            return false;
                        }
                        if (!two)
                        {
                            return false;
                        }
                        break;
                    case "diaginal_left":
                        one = currentAllCells.Find(c => c.ID == item.ID + 11);
                        two = currentAllCells.Find(c => c.ID == item.ID - 11);
                        if (!one)
                        {
                            return false;
                        }
                        if (!two)
                        {
                            return false;
                        }
                        break;
                }
                // Each end already touches this bridge, so a count below 2 means this is its only
                // bridge. The map is rejected only when both ends are dead ends. For example,
                // horizontal bridge 24 between cells 23 and 25 with no other bridge around either
                // cell fails.
                if ((currentAllBridges.FindAll(b => b.ID == one.ID + 1 || b.ID == one.ID - 1
                 || b.ID == one.ID - 10 || b.ID == one.ID + 10 || b.ID == one.ID + 11 || b.ID == one.ID - 11
                 || b.ID == one.ID - 9 || b.ID == one.ID + 9)).Count < 2 && (currentAllBridges.FindAll(b => b.ID == two.ID + 1 || b.ID == two.ID - 1
                 || b.ID == two.ID - 10 || b.ID == two.ID + 10 || b.ID == two.ID + 11 || b.ID == two.ID - 11
                 || b.ID == two.ID - 9 || b.ID == two.ID + 9)).Count < 2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches the chosen conditions to the board. Mishka and T-Rex require their condition and
        /// vice versa, Moose is needed for its condition but does not force it, "Collect all stars"
        /// needs a star, and "Kill them all!" is refused when any tank, moto or cannon is placed.
        /// </summary>
        private bool CheckMapTwo()
        {
            if (isMishka)
            {
                if (FirstCondIndex != 2 && SecondCondIndex != 2)
                {
                    return false;
                }
            }
            else
            {
                if (FirstCondIndex == 2 || SecondCondIndex == 2)
                {
                    return false;
                }
            }
            if (isDino)
            {
                if (FirstCondIndex != 6 && SecondCondIndex != 6)
                {
                    return false;
                }
            }
            else
            {
                if (FirstCondIndex == 6 || SecondCondIndex == 6)
                {
                    return false;
                }
            }
            if (!isMoose)
            {
                if (FirstCondIndex == 5 || SecondCondIndex == 5)
                {
                    return false;
                }
            }
            if (FirstCondIndex == 1 || SecondCondIndex == 1)
            {
                if (!isStar)
                {
                    return false;
                }
            }
            if (FirstCondIndex == 4 || SecondCondIndex == 4)
            {
                for (int i = 0; i < currentAllCells.Count; i++)
                {
                    if (currentAllCells[i].buttonImage.name.Split('_')[0] == "tank")
                    {
                        return false;
                    }
                    if (currentAllCells[i].buttonImage.name.Split('_')[0] == "moto")
                    {
                        return false;
                    }
                    if (currentAllCells[i].buttonImage.name.Split('_')[0] == "cannon")
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Encodes the board into levelZero, each entry passed through Encrypt. The order is grid
        /// size, step count, "first+second" conditions, one line per row, the enemy count, and then
        /// the enemy records.
        /// </summary>
        private bool TempSaveMap()
        {
            // Cleared first, because this list is shared through GameController and SaveMap writes
            // it out as is.
            GameController.mapper.levelZero.Clear();
            int k = 0;
            string rowLine = string.Empty;
            string enemyLine = string.Empty;
            GameController.mapper.levelZero.Add(GameController.data.Encrypt(row.ToString() + 'X' + column.ToString()));
            GameController.mapper.levelZero.Add(GameController.data.Encrypt(stepNumber.ToString()));
            // For example, "Saving Mishka" with no second condition is stored as "2+0".
            GameController.mapper.levelZero.Add(GameController.data.Encrypt(FirstCondIndex.ToString() + '+' + SecondCondIndex.ToString()));
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    // k walks AllButtons across the rows. A row whose buttons are default, active
                    // and horizontal starts "xo-".
                    switch (AllButtons[k].buttonImage.name)
                    {
                        case "default":
                            rowLine += 'x';
                            break;
                        case "active":
                            rowLine += 'o';
                            break;
                        case "horizontal":
                            rowLine += '-';
                            break;
                        case "vertical":
                            rowLine += '|';
                            break;
                        case "diaginal_left":
                            rowLine += 'L';
                            break;
                        case "diagonal_right":
                            rowLine += 'R';
                            break;
                        case "player_white":
                            rowLine += 'P';
                            break;
                        case "star_white":
                            rowLine += 'Z';
                            break;
                        case "suit_white":
                            rowLine += 'S';
                            break;
                        case "bear_white":
                            rowLine += 'M';
                            break;
                        case "hidden_white":
                            rowLine += 'H';
                            break;
                        case "box_white":
                            rowLine += 'B';
                            break;
                        case "teleport_white":
                            rowLine += 'T';
                            break;
                        // Any name not listed is treated as an enemy: its cell is written as plain
                        // active ground 'o', and the sprite and object names are kept as a
                        // separate record such as "tank_…_" followed by the button's object name.
                        default:
                            rowLine += "o";
                            enemyLine = AllButtons[k].buttonImage.name + "_" + AllButtons[k].gameObject.name;
                            lines.Add(enemyLine);
                            break;
                    }
                    k++;

                    // A row line is finished and stored after exactly column characters.
                    if (j == column - 1)
                    {
                        GameController.mapper.levelZero.Add(GameController.data.Encrypt(rowLine));
                        rowLine = string.Empty;
                    }
                }
            }
            GameController.mapper.levelZero.Add(GameController.data.Encrypt(lines.Count.ToString()));
            for (int i = 0; i < lines.Count; i++)
            {
                GameController.mapper.levelZero.Add(GameController.data.Encrypt(lines[i]));
            }
            lines.Clear();
            return true;

        }

        /// <summary>
        /// Writes each levelZero entry as one line to "&lt;mapNumber&gt;.map" under
        /// persistentDataPath, overwriting that slot. Only IOException is turned into false, which
        /// leads to the alert; other exceptions propagate.
        /// </summary>
        private bool SaveMap(int mapNumber)
        {
            try
            {
                string path = Application.persistentDataPath + "/" + mapNumber.ToString() + ".map";
                StreamWriter sw = new StreamWriter(path, false);
                for (int i = 0; i < GameController.mapper.levelZero.Count; i++)
                {
                    sw.WriteLine(GameController.mapper.levelZero[i]);
                }

                sw.Close();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
        /// <summary>
        /// Sets the Animator's "down" flag. Going down spawns the board; going up destroys it after
        /// 0.5 seconds and returns to the layout panel, or to the save panel when win is true.
        /// </summary>
        public void UpDown(bool down, bool win = false)
        {
            anim.SetBool("down", down);
            if (!down)
            {
                // Clearing the reference stops a second call from destroying the same board twice.
                if (board && board.gameObject)
                {
                    Destroy(board.gameObject, 0.5f);
                    board = null;
                }
                if (win)
                {
                    buttonPanel.SetActive(false);
                    conditionPanel.SetActive(false);
                    saveMapPanel.SetActive(true);
                }
                else
                {
                    buttonPanel.SetActive(true);
                    conditionPanel.SetActive(false);
                    saveMapPanel.SetActive(false);
                }
            }
            else
            {
                board = Instantiate(boardPrefab);
            }
        }

        /// <summary>
        /// Handler for every icon's ActiveIcon event; a non-null icon triggers a reset of the whole
        /// set.
        /// </summary>
        private void OnActiveIcon(IconButton icon)
        {
            activeIcon = icon;
            if (activeIcon != null)
            {
                ResetIcons();
            }
        }

        public void ResetIcons()
        {
            // Every icon goes back to its first sprite and index 0, including the one just passed
            // to OnActiveIcon.
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].buttonImage = icons[i].buttonSprites[0];
                icons[i].currentIndex = 0;
            }
        }

        /// <summary>
        /// Only plays the second clip.
        /// </summary>
        public void None()
        {
            sound.PlayOneShot(audioClips[1]);
        }

        /// <summary>
        /// Cycles the first condition through the list, skipping the second condition's index and
        /// wrapping to 0. For example, with first 1 and second 2, one press gives 3. The
        /// second-condition button appears when leaving 0 and hides when stepping off the last
        /// entry.
        /// </summary>
        public void OnFirstConditionButton()
        {
            if (FirstCondIndex == 0)
            {
                secondCondBtn.SetActive(true);
            }
            else if (FirstCondIndex == VictoryConditions.Length - 1)
            {
                secondCondBtn.SetActive(false);
            }
            FirstCondIndex++;
            if (FirstCondIndex == SecondCondIndex)
            {
                FirstCondIndex++;
            }
            // The skip runs before the wrap, so with second at 0, going from 6 wraps first to 0 as
            // well.
            if (FirstCondIndex > VictoryConditions.Length - 1)
            {
                FirstCondIndex = 0;
            }
            firstCondText.text = VictoryConditions[FirstCondIndex];
        }

        /// <summary>
        /// Same cycling as the first condition, skipping the first's index, but without changing
        /// any button's visibility.
        /// </summary>
        public void OnSecondConditionButton()
        {
            SecondCondIndex++;
            if (SecondCondIndex == FirstCondIndex)
            {
                SecondCondIndex++;
            }
            if (SecondCondIndex > VictoryConditions.Length - 1)
            {
                SecondCondIndex = 0;
            }
            secondCondText.text = VictoryConditions[SecondCondIndex];
        }

        /// <summary>
        /// Step count wraps within 5 to 50: going below 5 jumps to 50. Single digits get a leading
        /// space to keep the label width.
        /// </summary>
        public void OnLeftStep()
        {
            stepNumber--;
            if (stepNumber < 5)
            {
                stepNumber = 50;
            }
            if (stepNumber < 10)
            {
                stepTextNumber.text = " " + stepNumber.ToString();
            }
            else
            {
                stepTextNumber.text = stepNumber.ToString();
            }
        }

        /// <summary>
        /// Going above 50 wraps back to 5.
        /// </summary>
        public void OnRightStep()
        {
            stepNumber++;
            if (stepNumber > 50)
            {
                stepNumber = 5;
            }
            if (stepNumber < 10)
            {
                stepTextNumber.text = " " + stepNumber.ToString();
            }
            else
            {
                stepTextNumber.text = stepNumber.ToString();
            }
        }

        /// <summary>
        /// Map slot wraps within firstMapIndex to lastMapIndex, padded like the other counters.
        /// </summary>
        public void OnLeftMap()
        {
            mapNumber--;
            if(mapNumber <firstMapIndex)
            {
                mapNumber = lastMapIndex;
            }
            if (mapNumber < 10)
            {
                mapTextNumber.text = " " + mapNumber.ToString();
            }
            else
            {
                mapTextNumber.text = mapNumber.ToString();
            }
        }

        /// <summary>
        /// Going past lastMapIndex wraps back to the first user slot.
        /// </summary>
        public void OnRightMap()
        {
            mapNumber++;
            if (mapNumber > lastMapIndex)
            {
                mapNumber = firstMapIndex;
            }
            if (mapNumber < 10)
            {
                mapTextNumber.text = " " + mapNumber.ToString();
            }
            else
            {
                mapTextNumber.text = mapNumber.ToString();
            }
        }
    }
}
