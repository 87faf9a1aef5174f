/*
 * Runs the custom battle menu panel. On Start it stores its own GameObject in a static field and
 * hides itself, so the static Show and Hide methods can toggle the panel from elsewhere, such as
 * MainMenu. The start button appends four non-AI emperors to GameManager.emperorList and builds
 * one unit list per emperor. It assigns each unit's owner by emperor index, switches to battle
 * music and hands the four lists to CombatManager.InitCombat. The back button hides the panel and
 * shows the main menu again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomBattle : MonoBehaviour
{
    /// <summary>
    /// Static so ShowCustomBattle and HideCustomBattle can reach the panel without an instance; it
    /// stays null until Start runs, so calls made before then hit a null reference.
    /// </summary>
    private static GameObject self;

    private void Start()
    {
        self = gameObject;

        // The panel starts hidden and only appears through ShowCustomBattle.
        gameObject.SetActive(false);
    }

    public void ClickedOnBack()
    {
        HideCustomBattle();
        MainMenu.ShowMainMenu();
    }

    public void ClickedOnStart()
    {
        // hide custom battle UI
        HideCustomBattle();

        // initialize parameters
        GameManager.emperorList.Add(new Emperor("Aldric", new Color(0.7f, 0.2f, 0.75f), false));
        GameManager.emperorList.Add(new Emperor("Bob", new Color(1f, 0, 0), false));
        GameManager.emperorList.Add(new Emperor("Japan", new Color(0, 0, 1f), false));
        GameManager.emperorList.Add(new Emperor("Thief", new Color(0, 0, 0f), false));
        List<Unit> list1 = new List<Unit>();
        List<Unit> list2 = new List<Unit>();
        List<Unit> list3 = new List<Unit>();
        List<Unit> list4 = new List<Unit>();

        // Hand out all unit types
        list1.Add(new Archer());
        list1.Add(new Mercenary());
        list1.Add(new Mercenary());
        list1.Add(new Ninja());
        list1.Add(new Samurai());
        list1.Add(new Soldier());
        list1.Add(new Soldier());
        list1.Add(new Spearman());
        list1.Add(new Thief());
        list1.Add(new Wizard());
        foreach (Unit unit in list1)
        {
            // Indices 0 to 3 match the four emperors added above only if emperorList was empty
            // before this call, since Add appends to it.
            unit.owner = GameManager.emperorList[0];
        }
        list2.Add(new Soldier());
        list2.Add(new Soldier());
        list2.Add(new Soldier());
        list2.Add(new Mercenary());
        list2.Add(new Mercenary());
        list2.Add(new Mercenary());
        list2.Add(new Mercenary());
        list2.Add(new Archer());
        list2.Add(new Archer());
        list2.Add(new Archer());
        foreach (Unit unit in list2)
        {
            unit.owner = GameManager.emperorList[1];
        }
        list3.Add(new Samurai());
        list3.Add(new Ninja());
        list3.Add(new Ninja());
        list3.Add(new Ninja());
        list3.Add(new Ninja());
        list3.Add(new Ninja());
        foreach (Unit unit in list3)
        {
            unit.owner = GameManager.emperorList[2];
        }
        list4.Add(new Thief());
        list4.Add(new Thief());
        list4.Add(new Thief());
        list4.Add(new Thief());
        list4.Add(new Thief());
        foreach (Unit unit in list4)
        {
            unit.owner = GameManager.emperorList[3];
        }
        // start battle and music
        MusicManager.SetMusic(MusicClipName.BossBattleOpening);
        // The array order matters: list1 belongs to emperorList[0], list2 to emperorList[1], and
        // so on.
        CombatManager.InitCombat(new List<Unit>[] { list1, list2, list3, list4 });
    }

    public static void ShowCustomBattle()
    {
        MusicManager.SetMusic(MusicClipName.CustomBattle);
        self.SetActive(true);
    }

    public static void HideCustomBattle()
    {
        self.SetActive(false);
    }
}
