/*
 * Drives the main menu panel and starts the game. Start stores the panel statically, sets
 * GameManager to FirstStart, which loads grid resources and moves to MainMenu, and plays menu
 * music. The buttons either quit or swap to the custom battle panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private static GameObject self;
    void Start()
    {
        self = gameObject;

        // Initialize game elements
        GameManager.SetState(GameState.FirstStart);
        // Start music
        MusicManager.SetMusic(MusicClipName.MainMenu);
    }

    public void ClickedOnExit()
    {
        Application.Quit();
    }

    public void ClickedOnCustomBattle()
    {
        HideMainMenu();
        CustomBattle.ShowCustomBattle();
    }

    public void ClickedOnNewGame()
    {
    }

    public void ClickedOnLoadGame()
    {

    }

    public static void ShowMainMenu()
    {
        MusicManager.SetMusic(MusicClipName.MainMenu);
        self.SetActive(true);
    }
    public static void HideMainMenu()
    {
        self.SetActive(false);
    }
}
