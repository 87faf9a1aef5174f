/*
 * Runs the turn rotation for a battle. InitCombat takes one unit list per emperor, records each
 * list's owner in order and hands off to map creation. Each StartNextEmperorTurn call then
 * advances to the next emperor, refreshes its living units and picks a player or AI state. The
 * lists stay shared with UnitMono, which removes dead units through RemoveUnitFromCombat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


public static class CombatManager {
    public static List<Emperor> emperorList = new List<Emperor>();

    public static List<Unit>[] unitList; // unit lists per emperor
    public static Emperor currentTurnEmperor = null;
    public static Unit selectedUnit = null;

    public static int turnOrderCounter; // used to track emperorList index
    public static int turnCounter; // total amount of turns since beginning of carnage

    public static void InitCombat(params List<Unit>[] unitList) {
        CombatManager.unitList = unitList;

        emperorList.Clear();
        currentTurnEmperor = null;
        turnOrderCounter = -1; // -1 before first increment in emperorList
        turnCounter = 0;

        // Reads the owner of each list's first unit, so every list must be non-empty and hold one
        // emperor's units. The order of the lists fixes the turn order.
        foreach (List<Unit> tempList in unitList) emperorList.Add(tempList[0].owner);

        GameManager.SetState(GameState.CreateMap);
    }

    public static void StartNextEmperorTurn() {
        turnCounter++;
        // With four emperors, the first call takes the counter from -1 to 0, and after 3 the
        // modulo wraps it back to 0.
        turnOrderCounter = (turnOrderCounter + 1) % emperorList.Count;
        currentTurnEmperor = emperorList[turnOrderCounter];

        Debug.Log("Starting turn " + turnOrderCounter + ": " + currentTurnEmperor.emperorName);

        if (unitList[turnOrderCounter].Count > 0) {
            foreach (Unit unit in unitList[turnOrderCounter]) if (unit.currentHealth > 0) unit.StartNewCombatTurn();
            if (currentTurnEmperor.isAI) GameManager.SetState(GameState.AIEmperorCombatTurn); else GameManager.SetState(GameState.PlayerEmperorCombatTurn);
        } else {
            Debug.Log(currentTurnEmperor.emperorName + " has no units left");
            // An emptied list skips straight to the next emperor through the game state.
            GameManager.SetState(GameState.StartNextEmperorCombatTurn);
        }
    }

    public static List<Unit> GetUnitListWhoseTurnItCurrentlyIs() {
        return unitList[turnOrderCounter];
    }

    public static void AIEmperorTurn() {
        
    }

    public static void SelectUnit(Unit unit) {
        unit.unitMono.StartBlinking();
        selectedUnit = unit;
    }

    public static void UnselectUnit() {
        selectedUnit.unitMono.StopBlinking();
        selectedUnit = null;
    }

    //called from UnitMono when it dies
    public static void RemoveUnitFromCombat(Unit unitToRemove) {
        // Finds the owner's list by comparing the first unit's owner; an emptied list can never
        // match and is passed over.
        int counter = 0;

        foreach (List<Unit> unitListItem in unitList) {
            if (unitListItem.Count > 0 && unitListItem[0].owner == unitToRemove.owner) break;
            counter++;
        }

        unitList[counter].Remove(unitToRemove);
    }

}
