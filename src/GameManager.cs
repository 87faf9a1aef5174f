/*
 * Static state machine that drives the game's phase flow. SetState stores the new phase and runs
 * its handler, and several handlers call SetState again. As a result, FirstStart chains into
 * MainMenu, and CreateMap chains through SpawnUnits into StartNextEmperorCombatTurn within a
 * single call. CreateMap must come before SpawnUnits because spawning reads the tile dictionary
 * that GenerateGrid builds. emperorList is filled by CustomBattle before combat starts.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameManager
{
    public static List<Emperor> emperorList = new List<Emperor>();

    public static GameState gameState;
    public static void SetState(GameState newState)
    {
        // The phase is stored before the handler runs, so a nested SetState call inside the
        // handler leaves the latest phase in gameState.
        gameState = newState;
        switch (newState)
        {
            case GameState.FirstStart:
                FirstStartHandler();
                break;
            case GameState.MainMenu:
                MainMenuHandler();
                break;
            case GameState.CreateMap:
                CreateMapHandler();
                break;
            case GameState.SpawnUnits:
                SpawnUnitsHandler();
                break;
            case GameState.StartNextEmperorCombatTurn:
                StartNextEmperorCombatTurnHandler();
                break;
            case GameState.PlayerEmperorCombatTurn:
                PlayerEmperorCombatTurnHandler();
                break;
            case GameState.AIEmperorCombatTurn:
                AIEmperorCombatTurnHandler();
                break;
        }
    }

    private static void FirstStartHandler()
    {
        // Loads the prefabs and scene parents that GenerateGrid and unit spawning need later.
        GridManager.Init();
        SetState(GameState.MainMenu);
    }

    private static void MainMenuHandler()
    {
    }
    private static void CreateMapHandler()
    {
        GridManager.SetMap(MapGenerator.GetTestMap());
        GridManager.GenerateGrid();
        SetState(GameState.SpawnUnits);
    }
    private static void SpawnUnitsHandler()
    {
        GridManager.FillGridWithUnits();
        SetState(GameState.StartNextEmperorCombatTurn);
    }
    private static void StartNextEmperorCombatTurnHandler()
    {
        CombatManager.StartNextEmperorTurn();
    }
    private static void PlayerEmperorCombatTurnHandler()
    {

    }
    private static void AIEmperorCombatTurnHandler()
    {
        CombatManager.AIEmperorTurn();
    }
}
