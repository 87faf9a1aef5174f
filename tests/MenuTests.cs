/*
 * Checks the main menu, the custom battle panel driven by button commands, and the battle that the
 * panel's Start button builds. Each test begins on the fresh main-menu scene. ExitEndsTheRun
 * instead feeds its commands through standard input to the host's main loop.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
    [Fact]
    public void StartShowsTheMainMenuWithItsMusic() {
        Assert.Equal(GameState.MainMenu, GameManager.gameState);
        Assert.True(Root("Main Menu").activeSelf);
        Assert.False(Root("Custom Battle").activeSelf);
        Assert.Equal("MainMenu", Music().clip.name);
        Assert.True(Music().isPlaying);
    }

    [Fact]
    public void ExitEndsTheRun() {
        // Two commands go on standard input. Music missing from the log shows that the inspect
        // command after Exit never ran.
        Console.SetIn(new StringReader("button Exit\ninspect Music\n"));
        Host.Main();
        Assert.True(UnityEngine.Engine.quitRequested);
        Assert.DoesNotContain("Music", log.ToString());
    }

    [Fact]
    public void CustomBattlePanelOpensAndGoesBackWhileItsHiddenButtonsDoNothing() {
        // Start sits on the hidden custom battle panel, so the command logs an error and creates
        // no emperors.
        Run("button Start");
        Assert.Contains("error: no active button Start", log.ToString());
        Assert.Null(GameManager.emperorList.FirstOrDefault());

        Run("button Custom Battle");
        Assert.False(Root("Main Menu").activeSelf);
        Assert.True(Root("Custom Battle").activeSelf);
        Assert.Equal("CustomBattle", Music().clip.name);

        Run("button Back");
        Assert.True(Root("Main Menu").activeSelf);
        Assert.False(Root("Custom Battle").activeSelf);
        Assert.Equal("MainMenu", Music().clip.name);
    }

    [Fact]
    public void CustomBattleBuildsTheMapPlacesEveryUnitAndStartsAldricsTurn() {
        Run("button Custom Battle", "button Start");

        Assert.False(Root("Custom Battle").activeSelf);
        Transform grid = Root("MapGrid").transform;
        GridTile[] tiles = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<GridTile>()).ToArray();
        // The 135 tiles form the 15 by 9 grid. Column 9 is river, with a bridge over rows 3 to 5.
        Assert.Equal(135, tiles.Length);
        Assert.All(Enumerable.Range(0, 9), y => Assert.IsType(y >= 3 && y <= 5 ? typeof(BridgeTile) : typeof(RiverTile), Tile(9, y)));
        Assert.Equal(13, tiles.Count(t => t is ForestTile));
        Assert.Equal(new Color(0.2f, 0.2f, 0.8f, 1), Tile(9, 0).GetComponent<SpriteRenderer>().color);

        Unit[] units = CombatManager.unitList.SelectMany(list => list).ToArray();
        Assert.Equal(31, Root("Units").transform.childCount);
        // 31 distinct tiles for 31 units means no two units share a tile.
        Assert.Equal(31, units.Select(u => u.currentTile).Distinct().Count());
        Assert.All(units, unit => {
            Assert.True(unit.currentTile.isPassable);
            Assert.Same(unit.unitMono, unit.currentTile.unitOnTile);
            Assert.Equal(unit.unitType, unit.unitMono.baseGraphics.sprite.name);
            Assert.Equal(unit.owner.emperorColor, unit.unitMono.detailsGraphics.color);
            // Only the emperor whose turn starts, Aldric, shows the action-left indicator.
            Assert.Equal(unit.owner.emperorName == "Aldric", unit.unitMono.actionLeftIndicator.activeSelf);
        });
        Assert.Contains("Starting turn 0: Aldric", log.ToString());

        Assert.Equal("BossBattleOpening", Music().clip.name);
        // After a second, the opening clip has given way to the loop.
        Run("wait 1");
        Assert.Equal("BossBattleLoop", Music().clip.name);
        Assert.True(Music().isPlaying);
    }
}
