/*
 * Runs the battle scene, where two teams take turns in alternation. Start spawns the characters
 * picked in the menu, reading them from PlayerPrefs, and opens the first turn. NewTurn moves to
 * the next living, unstunned character and sets up its three skill buttons; when menuCode is 1 and
 * the actor is on team 2, it hands the turn to the timed AI methods. A skill choice goes through
 * ButtonEvent, which either marks targets for a click or resolves at once. From there it reaches
 * Battle, BattleAOE or Skip, and each of these schedules the next NewTurn two seconds later until
 * EndGame sets isEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is the one kept.
    /// </summary>
    public static GameManager GMInstance { get; private set; }

    [Header("Required")]
    [SerializeField] private TextMeshProUGUI turnText;
    public Button btn1;
    public Button btn2;
    public Button btn3;
    [SerializeField] private Button giveUpBtn;
    [SerializeField] private Button skipBtn;
    [SerializeField] private TextMeshProUGUI skillInfoText;
    [SerializeField] private GameObject infoPanel;
    [SerializeField] private GameObject loadPanel;
    [SerializeField] private TextMeshProUGUI infoText;
    [SerializeField] private TextMeshProUGUI totalTurnText;
    [SerializeField] private GameObject[] bgs;
    /// <summary>
    /// One spawn point per character in chars order, so it needs at least as many entries as the
    /// saved mode count.
    /// </summary>
    [SerializeField] private Vector3[] spawnPos;

    [Header("Ignored")]
    public List<Character> chars;
    public Character activeCharacter;
    /// <summary>
    /// Index in chars of the acting character. Start alternates teams through chars, so an even
    /// index is team 1 and an odd one is team 2. This is what lets ButtonEvent get the actor's team
    /// as (turnIndex % 2) + 1.
    /// </summary>
    int turnIndex = 0;
    /// <summary>
    /// Menu choice read from PlayerPrefs; the value 1 puts team 2 under computer control.
    /// </summary>
    int menuCode;
    /// <summary>
    /// Number of characters over both teams, taken from the saved mode; CheckEnd treats total / 2
    /// as one team's size.
    /// </summary>
    int total;
    /// <summary>
    /// Once true, NewTurn starts no turn, so a NewTurn already queued by Invoke does nothing, and
    /// skill tooltips stay closed.
    /// </summary>
    public bool isEnd = false;
    public int totalTurn = 0;
    /// <summary>
    /// True from SetUpBtnSilent until the next SetUpBattle, while the skill buttons offer a
    /// follow-up choice; it also blocks skill tooltips.
    /// </summary>
    public bool isSilent = false;

    private void Awake() {
        GMInstance = this;
    }

    void Start() {
        // Random.Range with int bounds excludes the upper one, so any background can be chosen,
        // and its index also selects the BGM track.
        int bgIndex = Random.Range(0, bgs.Length);
        bgs[bgIndex].SetActive(true);
        AudioManager.AMInstance.PlayBGM(bgIndex);

        total = PlayerPrefs.GetInt("mode");
        menuCode = PlayerPrefs.GetInt("menu");
        // Keys alternate between the teams, so with total 4 the names read are "p11", "p22", "p13"
        // and "p24", the same keys Sample.Pick writes. Each stored value is a prefab name passed
        // to Resources.Load.
        string key = "p1";
        for (int i = 1; i <= total; i++) {
            string name = key + i.ToString();
            // Team 1 characters are turned 180 degrees about the Y axis; team 2 characters spawn
            // with no rotation.
            Quaternion quaternion = key == "p1" ? Quaternion.Euler(0, 180, 0) : Quaternion.identity;
            Character character = Instantiate(Resources.Load<Character>(PlayerPrefs.GetString(name)), spawnPos[i-1], quaternion);
            // The digit after "p" becomes the team, 1 or 2.
            character.team = int.Parse(key[1].ToString());
            character.id = i - 1;
            chars.Add(character);
            key = key == "p1" ? "p2" : "p1";
        }

        // Starts at the last index so that the first increment in NewTurn wraps to 0, the first
        // team 1 character.
        turnIndex = chars.Count - 1;

        giveUpBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Give Up";
        giveUpBtn.onClick.RemoveAllListeners();
        giveUpBtn.onClick.AddListener(() => EndGame(activeCharacter.team));

        skipBtn.GetComponentInChildren<TextMeshProUGUI>().text = "Skip Turn";
        skipBtn.onClick.RemoveAllListeners();
        skipBtn.onClick.AddListener(() => Skip());

        foreach (Character character in chars) {
            character.SetTarget(false);
        }
        // FirstPassive runs for each character only after the first turn is set up, and so after
        // that turn's StartPassive calls.
        NewTurn();
        foreach (Character character in chars) {
            character.FirstPassive();
        }
    }

    private void Update() {
        // Left click resolves a pending single-target skill; a character under the cursor counts
        // only while its BoxCollider2D is enabled.
        if (Input.GetMouseButtonDown(0)) {
            Vector3 mousePos = Input.mousePosition;
            Vector2 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            Collider2D collider = Physics2D.OverlapPoint(worldPos);
            if (collider != null && collider.GetComponent<Character>() && collider.GetComponent<BoxCollider2D>().enabled) {
                Battle(collider.GetComponent<Character>());
            }
        }

        if (Input.GetMouseButtonDown(1)) {
            Vector3 mousePos = Input.mousePosition;
            Vector2 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            Collider2D collider = Physics2D.OverlapPoint(worldPos);
            if (collider != null && collider.GetComponent<Character>()) {
                OpenInfoPanel(collider.GetComponent<Character>());
            }
        }
    }

    #region Battle Manage
    public void NewTurn() {
        if (!isEnd) {
            totalTurn++;

            // Undoes SetUpBattle's hiding; SetUpBtn below then disables the skill buttons still on
            // cooldown.
            btn1.interactable = true;
            btn2.interactable = true;
            btn3.interactable = true;
            giveUpBtn.interactable = true;
            skipBtn.interactable = true;

            btn1.gameObject.SetActive(true);
            btn2.gameObject.SetActive(true);
            btn3.gameObject.SetActive(true);
            giveUpBtn.gameObject.SetActive(true);
            skipBtn.gameObject.SetActive(true);

            foreach (Character character in chars) {
                character.CloseLog();
            }

            // StartPassive runs for every character, dead ones included, before the next actor is
            // chosen.
            foreach (Character character in chars) {
                character.StartPassive();
            }

            // Steps forward with wraparound to the next living character with no stun left; a
            // living stunned one gets ResetStun and is passed over. Example with 4 characters:
            // from index 3 the next candidate is 0, and if 0 is stunned, the turn goes to 1.
            while(true) {
                turnIndex++;
                if (turnIndex >= chars.Count) { turnIndex = 0; }
                if (!chars[turnIndex].isDeath) {
                    if (chars[turnIndex].stunLeft <= 0) { break; }
                    else { chars[turnIndex].ResetStun(); }
                }
            }

            
            activeCharacter = chars[turnIndex];
            activeCharacter.SetTurn(true);

            turnText.text = $"Character {turnIndex + 1}'s Turn (P{activeCharacter.team})";
            totalTurnText.text = $"Turn {totalTurn}";
            SetUpBtn();

            // Computer turn: every button is locked so the player cannot act, and AIMove chooses
            // after two seconds.
            if (menuCode == 1 && activeCharacter.team == 2) {
                btn1.interactable = false;
                btn2.interactable = false;
                btn3.interactable = false;
                giveUpBtn.interactable = false;
                skipBtn.interactable = false;
                Invoke("AIMove", 2f);
            }

        }
    }

    /// <summary>
    /// Chooses at random among the skills with cooldown 0 or below, slot 0 being skill id 1; with
    /// none ready, the turn is skipped. ButtonEvent already resolves Self, AE and AL skills, so
    /// only the other kinds go on to the random target below.
    /// </summary>
    void AIMove() {
        List<int> list = new List<int>();

        if (activeCharacter.skillLeft[0] <= 0) {
            list.Add(1);
        }
        if (activeCharacter.skillLeft[1] <= 0) {
            list.Add(2);
        }
        if (activeCharacter.skillLeft[2] <= 0) {
            list.Add(3);
        }

        if (list.Count == 0) {
            Skip();
            return;
        }

        int index = Random.Range(0, list.Count);
        int skillId = list[index];
        ButtonEvent(skillId);
        // A silence roll that missed opens no choice, so the computer chooses again, as a player would.
        if (activeCharacter.data.skillTarget[skillId] == Target.Silent && !isSilent) {
            Invoke("AIMove", 2f);
        }

        print(activeCharacter);
        print(activeCharacter.skillNames[skillId]);
        print(activeCharacter.data.skillTarget[skillId]);

        // Enemy, Ally and Any skills leave their targets with enabled colliders, and one is picked
        // at random the way a click would pick it.
        if (activeCharacter.data.skillTarget[skillId] != Target.Self
            && activeCharacter.data.skillTarget[skillId] != Target.Silent
            && activeCharacter.data.skillTarget[skillId] != Target.AE
            && activeCharacter.data.skillTarget[skillId] != Target.AL) {

            List<Character> clist = new List<Character>();

            foreach (var item in chars) {
                if (item.GetComponent<BoxCollider2D>().enabled) {
                    clist.Add(item);
                }
            }

            int cindex = Random.Range(0, clist.Count);

            Battle(clist[cindex]);
        }

    }

    /// <summary>
    /// Resolves a single-target action in order. It hides the buttons, applies the skill, calls
    /// ResetSilent, then runs the actor's late passive before the target's counter passive. Finally
    /// it clears every target mark and opens the next turn two seconds later.
    /// </summary>
    void Battle(Character target) {
        SetUpBattle();
        activeCharacter.Skill(target);
        activeCharacter.ResetSilent();
        activeCharacter.LatePassive();
        target.LatePassiveCounter(activeCharacter);
        activeCharacter.SetTurn(false);
        
        foreach (Character character in chars) {
            character.SetTarget(false);
        }

        Invoke("NewTurn", 2f);
    }

    /// <summary>
    /// Ends the turn the way Battle does, but without a skill or a counter passive.
    /// </summary>
    void Skip() {
        SetUpBattle();
        activeCharacter.ResetSilent();
        activeCharacter.LatePassive();
        activeCharacter.SetTurn(false);
        
        foreach (Character character in chars) {
            character.SetTarget(false);
        }

        Invoke("NewTurn", 2f);
    }
    
    /// <summary>
    /// Hides all action buttons and clears isSilent; Battle, BattleAOE, Skip and every non-Silent
    /// ButtonEvent pass through here.
    /// </summary>
    private void SetUpBattle() {
        btn1.gameObject.SetActive(false);
        btn2.gameObject.SetActive(false);
        btn3.gameObject.SetActive(false);
        giveUpBtn.gameObject.SetActive(false);
        skipBtn.gameObject.SetActive(false);
        isSilent = false;
    }

    /// <summary>
    /// Battle for a group: the targets get no counter passive.
    /// </summary>
    void BattleAOE(Character[] target) {
        SetUpBattle();
        activeCharacter.SkillAOE(target);
        activeCharacter.ResetSilent();
        activeCharacter.LatePassive();
        activeCharacter.SetTurn(false);
        
        foreach (Character character in chars) {
            character.SetTarget(false);
        }
        Invoke("NewTurn", 2f);
    }

    /// <summary>
    /// A skill button is usable only at cooldown 0 or below. Listeners are cleared before new ones
    /// are added, so a click fires only the current actor's skill and not a handler left from an
    /// earlier turn or a silent choice.
    /// </summary>
    void SetUpBtn() {
        if (activeCharacter.skillLeft[0] > 0) {
            btn1.interactable = false;
        } else {
            btn1.interactable = true;
        }
        if (activeCharacter.skillLeft[1] > 0) {
            btn2.interactable = false;
        } else {
            btn2.interactable = true;
        }
        if (activeCharacter.skillLeft[2] > 0) {
            btn3.interactable = false;
        } else {
            btn3.interactable = true;
        }

        btn1.GetComponentInChildren<TextMeshProUGUI>().text = activeCharacter.skillNames[1];
        btn1.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(() => ButtonEvent(1));

        btn2.GetComponentInChildren<TextMeshProUGUI>().text = activeCharacter.skillNames[2];
        btn2.onClick.RemoveAllListeners();
        btn2.onClick.AddListener(() => ButtonEvent(2));

        btn3.GetComponentInChildren<TextMeshProUGUI>().text = activeCharacter.skillNames[3];
        btn3.onClick.RemoveAllListeners();
        btn3.onClick.AddListener(() => ButtonEvent(3));
    }

    /// <summary>
    /// Records the skill and acts on its target kind. Enemy, Ally and Any only mark targets and
    /// wait for a click or AIMove; Self, AE and AL end the turn at once. Silent keeps the buttons
    /// up and calls Skill on the actor for the follow-up choice.
    /// </summary>
    public void ButtonEvent(int index) {
        activeCharacter.skillIndex = index;
        if (activeCharacter.data.skillTarget[index] != Target.Silent) {
            SetUpBattle();
        }

        switch (activeCharacter.data.skillTarget[index]) {
            case Target.Enemy:
                foreach (Character character in chars) {
                    // Equals the actor's team; for example, turnIndex 3 gives 3 % 2 + 1 = 2.
                    int allyTeam = ((turnIndex % 2) + 1);
                    if (character.team != allyTeam && !character.isDeath) {
                        character.SetTarget(true);
                    }
                }
                break;
            case Target.Ally:
                foreach (Character character in chars) {
                    int allyTeam = ((turnIndex % 2) + 1);
                    if (character.team == allyTeam && !character.isDeath) {
                        character.SetTarget(true);
                    }
                }
                break;
            case Target.Self:
                Battle(activeCharacter);
                break;
            case Target.Silent:
                activeCharacter.Skill(activeCharacter);
                break;
            case Target.Any:
                foreach (Character character in chars) {
                    if (!character.isDeath) {
                        character.SetTarget(true);
                    }
                }
                break;

            // Targets are marked, then passed at once to BattleAOE, which clears the marks again;
            // an empty list still ends the turn.
            case Target.AE:
                List<Character> targetListAE = new List<Character>();
                foreach (Character character in chars) {
                    int allyTeam = ((turnIndex % 2) + 1);
                    if (character.team != allyTeam && !character.isDeath) {
                        targetListAE.Add(character);
                        character.SetTarget(true);
                    }
                }
                BattleAOE(targetListAE.ToArray());
                break;
            case Target.AL:
                List<Character> targetListAL = new List<Character>();
                foreach (Character character in chars) {
                    int allyTeam = ((turnIndex % 2) + 1);
                    if (character.team == allyTeam && !character.isDeath) {
                        targetListAL.Add(character);
                        character.SetTarget(true);
                    }
                }
                BattleAOE(targetListAL.ToArray());
                break;
        }
        CloseSkillInfo();
    }

    /// <summary>
    /// Turns the skill buttons into a follow-up choice of 1 to 3 for the skill at skillIndex. For a
    /// human, the interactable states set by SetUpBtn are kept; for the computer, the buttons are
    /// locked and AISilentMove runs after two seconds.
    /// </summary>
    public void SetUpBtnSilent(int skillIndex) {
        isSilent = true;
        GMInstance.btn1.GetComponentInChildren<TextMeshProUGUI>().text = "Skill 1";
        GMInstance.btn1.onClick.RemoveAllListeners();
        GMInstance.btn1.onClick.AddListener(() => GMInstance.ButtonEventSilent(1, skillIndex));

        GMInstance.btn2.GetComponentInChildren<TextMeshProUGUI>().text = "Skill 2";
        GMInstance.btn2.onClick.RemoveAllListeners();
        GMInstance.btn2.onClick.AddListener(() => GMInstance.ButtonEventSilent(2, skillIndex));

        GMInstance.btn3.GetComponentInChildren<TextMeshProUGUI>().text = "Skill 3";
        GMInstance.btn3.onClick.RemoveAllListeners();
        GMInstance.btn3.onClick.AddListener(() => GMInstance.ButtonEventSilent(3, skillIndex));

        if (menuCode == 1 && activeCharacter.team == 2) {
            print("a");
            btn1.interactable = false;
            btn2.interactable = false;
            btn3.interactable = false;
            giveUpBtn.interactable = false;
            skipBtn.interactable = false;
            Invoke("AISilentMove", 2f);
        }
    }

    /// <summary>
    /// Picks a follow-up number from 1 to 3, since Random.Range excludes its int upper bound, and
    /// passes 4 as the skill index. It then attacks a random character with an enabled collider, as
    /// a left click would.
    /// </summary>
    void AISilentMove() {
        print("b");
        int skillUse = Random.Range(1, 4);
        ButtonEventSilent(skillUse, 4);

        List<Character> list = new List<Character>();

        foreach (var item in chars) {
            if (item.GetComponent<BoxCollider2D>().enabled) {
                list.Add(item);
            }
        }

        int index = Random.Range(0, list.Count);

        Battle(list[index]);
    }


    /// <summary>
    /// Stores both choices on the actor and hides the buttons; isSilent stays true until Battle's
    /// SetUpBattle clears it.
    /// </summary>
    public void ButtonEventSilent(int skill, int skillIndex) {
        activeCharacter.silentSkill = skill;
        activeCharacter.skillIndex = skillIndex;
        // Only an Enemy skill enables targets, the enemies, for the click or AI pick.
        if (activeCharacter.data.skillTarget[skillIndex] == Target.Enemy) {
            foreach (Character character in chars) {
                int allyTeam = ((turnIndex % 2) + 1);
                if (character.team != allyTeam && !character.isDeath) {
                    character.SetTarget(true);
                }
            }
        }
        CloseSkillInfo();
        btn1.gameObject.SetActive(false);
        btn2.gameObject.SetActive(false);
        btn3.gameObject.SetActive(false);
        skipBtn.gameObject.SetActive(false);
        giveUpBtn.gameObject.SetActive(false);
    }

    #endregion

    #region UI Related
    /// <summary>
    /// Does nothing after the game ends or during a silent choice; the panel sits at local x +600
    /// for team 1 and -600 for team 2.
    /// </summary>
    public void OpenSkillInfo(int index) {
        if (!isEnd && !isSilent) {
            if (activeCharacter.team == 1) {
                skillInfoText.transform.parent.transform.localPosition = new Vector3(600, 0, 0);
            } else {
                skillInfoText.transform.parent.transform.localPosition = new Vector3(-600, 0, 0);
            }
            
            skillInfoText.transform.parent.gameObject.SetActive(true);
            skillInfoText.text = activeCharacter.skillInfo[index];
        }
    }

    public void CloseSkillInfo() {
        skillInfoText.transform.parent.gameObject.SetActive(false);
    }

    public void OpenInfoPanel(Character character) {
        // Shows the name, current and max HP, ATK and DEF, then each skill description, with every
        // block followed by a blank line.
        string text = $"{character.data.name}\n\nHP: {character.hp}/{character.data.maxHP}\nATK: {character.atk}\nDEF: {character.def}\n\n";
        foreach (var info in character.skillInfo) {
            text += $"{info}\n\n";
        }
        infoText.text = text;
        infoPanel.gameObject.SetActive(true);
    }

    public void CloseInfoPanel() {
        infoPanel.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Marks each character at 0 HP or below as dead, counts the dead per team and compares each
    /// count with total / 2. Example with total 4: two dead on team 2 and one on team 1 gives
    /// EndGame(2), so Player 1 wins; two dead on each side gives EndGame(3), a draw.
    /// </summary>
    public void CheckEnd() {
        int team1 = 0, team2 = 0;
        foreach (var character in chars) {
            if (character.hp <= 0) {
                if (character.team == 1) {
                    team1++;
                } else {
                    team2++;
                }
                character.isDeath = true;
            }
        }
        
        if (team1 == total / 2 && team2 == total / 2) {
            EndGame(3);
        }
        else if (team2 == total / 2) {
            EndGame(2);
        }
        else if (team1 == total / 2) {
            EndGame(1);
        }
    }

    /// <summary>
    /// teamlost names the losing side: 2 means Player 1 wins, 1 means Player 2 wins, and any other
    /// value is a draw. isEnd stops queued turns, and btn2 and btn3 become Menu and Quit Game.
    /// </summary>
    void EndGame(int teamlost) {
        btn2.interactable = true;
        btn3.interactable = true;

        btn2.gameObject.SetActive(true);
        btn3.gameObject.SetActive(true);
        btn1.gameObject.SetActive(false);
        giveUpBtn.gameObject.SetActive(false);
        skipBtn.gameObject.SetActive(false);

        AudioManager.AMInstance.PlaySound(AudioManager.AMInstance.sfx[0], 1f);

        isEnd = true;
        if (teamlost == 2) {
            turnText.text = "Player 1 Win!";
        }
        else if (teamlost == 1) {
            turnText.text = "Player 2 Win!";
        }
        else {
            turnText.text = "Draw!";
        }
        
        btn2.GetComponentInChildren<TextMeshProUGUI>().text = "Menu";
        btn2.onClick.RemoveAllListeners();
        btn2.onClick.AddListener(() => {
            loadPanel.SetActive(true);
            SceneManager.LoadScene("Menu");
        });
        
        btn3.GetComponentInChildren<TextMeshProUGUI>().text = "Quit Game";
        btn3.onClick.RemoveAllListeners();
        btn3.onClick.AddListener(() => Application.Quit());
    }

}
