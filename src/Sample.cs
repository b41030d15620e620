/*
 * Pick-screen entry for one character: Start builds its info text from data, hovering shows or
 * clears that text through MenuManager, and clicking records the pick.
 */
using UnityEngine;

public class Sample : MonoBehaviour
{
    public CharacterData data;
    
    string characterInfo;

    void Start()
    {
        characterInfo = $"{data.name}\n\nHP: {data.maxHP}\nATK: {data.oriAtk}\n\n";
        foreach (var info in data.skillInfo) {
            characterInfo += $"{info}\n\n";
        }
    }

    private void OnMouseEnter() {
        ShowInfo();
    }

    private void OnMouseExit() {
        ShowOff();
    }

    private void OnMouseDown() {
        // When the computer plays team 2, clicks made during Player 2's pick are ignored.
        if (MenuManager.MMInstance.menuCode == 1 && MenuManager.MMInstance.pickKey == "p2") {
            return;
        }
        Pick();
    }

    public void ShowInfo() {
        MenuManager.MMInstance.ShowInfoCharacter(characterInfo);
    }

    public void ShowOff() {
        MenuManager.MMInstance.ShowOffCharacter();
    }

    public void Pick() {
        // counter rises before the key is written, so keys start at 1: the first pick is stored as
        // "p11" and the second as "p22".
        MenuManager.MMInstance.counter++;
        AudioManager.AMInstance.PlaySound(data.clips[0], 1f);
        PlayerPrefs.SetString(MenuManager.MMInstance.pickKey + MenuManager.MMInstance.counter.ToString(), data.name);
        MenuManager.MMInstance.PickManage();

        // Once the player's pick has handed over to Player 2, the computer picks a random sample
        // three seconds later.
        if (MenuManager.MMInstance.menuCode == 1 && MenuManager.MMInstance.counter < MenuManager.MMInstance.modeCode && MenuManager.MMInstance.pickKey == "p2") {
            Invoke("PickAI", 3f);
        }
    }

    void PickAI() {
        int i = Random.Range(0, MenuManager.MMInstance.samples.Length);
        MenuManager.MMInstance.samples[i].Pick();
    }
}
