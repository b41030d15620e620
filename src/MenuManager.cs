/*
 * Drives the menu screens and the character pick that feeds the battle scene. Menu and Mode store
 * their choices under "menu" and "mode" in PlayerPrefs, and the mode value is the number of
 * characters to pick. During picking, counter counts picks and pickKey says whose pick it is.
 * Sample.Pick writes each choice and calls PickManage, which alternates pickKey until counter
 * reaches modeCode and then starts the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public static MenuManager MMInstance { get; private set; }

    [SerializeField] GameObject menu, mode, pick, charPick, load, lib;
    [SerializeField] TextMeshProUGUI infoText, pickText, libText;

    public Sample[] samples;
    public int menuCode, modeCode, counter;
    public string pickKey = "p1";
    [TextArea(5, 10)]
    public string[] libTexts;

    private void Awake() {
        MMInstance = this;
    }

    #region Menu Set
    public void Menu(int index) {
        menuCode = index;
        PlayerPrefs.SetInt("menu", menuCode);
        MenuToMode();
    }

    public void Mode(int index) {
        modeCode = index;
        PlayerPrefs.SetInt("mode", modeCode);
        ModeToPick();
    }

    public void Library() {
        libText.text = libTexts[0];
        lib.SetActive(true);
        menu.SetActive(false);
    }

    public void BackLibrary() {
        lib.SetActive(false);
        menu.SetActive(true);
    }

    public void SetLib(int index) {
        libText.text = libTexts[index];
    }

    public void QuitGame() {
        Application.Quit();
    }
    #endregion

    #region Mode Control
    public void ModeToMenu() {
        menu.SetActive(true);
        mode.SetActive(false);
    }

    public void PickToMode() {
        mode.SetActive(true);
        PickSet(false);
    }

    void MenuToMode() {
        menu.SetActive(false);
        mode.SetActive(true);
    }

    void ModeToPick() {
        mode.SetActive(false);
        PickSet(true);
        
    }

    void PickSet(bool set) {
        // SwapPick sets the opposite of its argument, so passing "p2" always resets to Player 1's
        // pick; counter restarts at 0 whether the pick screen opens or closes.
        SwapPick("p2");
        counter = 0;
        pick.SetActive(set);
        charPick.SetActive(set);
    }
    #endregion

    #region Pick Sample
    public void ShowInfoCharacter(string info) {
        infoText.text = info;
    }

    public void ShowOffCharacter() {
        infoText.text = "";
    }

    public void StartGame() {
        load.SetActive(true);
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Waits three seconds behind the load panel before loading the Game scene.
    /// </summary>
    IEnumerator DelayStart() {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Game");
    }

    public void SwapPick(string key) {
        if (key == "p1") {
            pickKey = "p2";
            pickText.text = "Player 2's Pick";
        } else {
            pickKey = "p1";
            pickText.text = "Player 1's Pick";
        }
    }

    /// <summary>
    /// Called after each pick: with modeCode 4, for example, picks 1 to 3 hand over to the other
    /// player and the fourth starts the game.
    /// </summary>
    public void PickManage() {
        if (counter == modeCode) {
            StartGame();
        } else {
            SwapPick(pickKey);
        }
    }
    #endregion
}
