/*
 * Drives the battle with gamepad and mouse-scroll input commands and checks the game state, cursor
 * highlight and camera that result. Three of the tests begin with StartWithGamepad, which starts
 * the battle from the main menu and then parks every unit east of the river, so each test can put
 * the units it needs on empty grass. The cursor starts on tile (7, 5), so every later move and
 * press is traced from there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GamepadTests : SceneTest {
    void StartWithGamepad() {
        Run("input <Gamepad>/start");
        ParkUnits();
    }

    [Fact]
    public void StartButtonStartsTheCombatTestingBattleFromTheMainMenuOnly() {
        // A d-pad press on the main menu must leave the state unchanged before start is tried.
        Run("input <Gamepad>/dpad/up");
        Assert.Equal(GameState.MainMenu, GameManager.gameState);

        Run("input <Gamepad>/start");
        Assert.False(Root("Main Menu").activeSelf);
        Assert.Equal(new[] { "Valen", "Bob", "Japan", "Thief" }, CombatManager.emperorList.Select(e => e.emperorName));
        Assert.Equal(31, Root("Units").transform.childCount);
        Assert.Equal("BossBattleOpening", Music().clip.name);
        Assert.Contains("Starting turn 0: Valen", log.ToString());
        // The cursor highlight appears on (7, 5) at battle start, which is where the d-pad test
        // begins its moves.
        Assert.NotNull(Highlight(7, 5));

        // A second start press during battle must not rebuild anything, so the emperor and unit
        // counts stay at 4 and 31.
        Run("input <Gamepad>/start");
        Assert.Equal(4, GameManager.emperorList.Count);
        Assert.Equal(31, Root("Units").transform.childCount);
    }

    [Fact]
    public void DpadMovesTheCursorHighlightAndStopsAtTheEdge() {
        StartWithGamepad();
        Run("input <Gamepad>/dpad/up");
        Assert.Null(Highlight(7, 5));
        Assert.Equal(White, Highlight(7, 6));
        // From (7, 6), three ups would reach y 9, but the rows run 0 to 8, so the last press is
        // held at (7, 8).
        Run("input <Gamepad>/dpad/up", "input <Gamepad>/dpad/up", "input <Gamepad>/dpad/up");
        Assert.Equal(White, Highlight(7, 8));
        // Left, down and right trace (6, 8), (6, 7) and (7, 7), and only the final tile stays
        // highlighted.
        Run("input <Gamepad>/dpad/left", "input <Gamepad>/dpad/down", "input <Gamepad>/dpad/right");
        Assert.Equal(White, Highlight(7, 7));
        Assert.Null(Highlight(6, 8));
    }

    [Fact]
    public void TriggerActsOnTheCursorTileAndEndTurnWaitsForTheAction() {
        StartWithGamepad();
        Unit samurai = UnitOf(0, 4), soldier = UnitOf(1, 0), ninja = UnitOf(0, 3);
        Put(samurai, 7, 5);
        Put(soldier, 8, 5);
        Put(ninja, 7, 4);

        Run("input <Gamepad>/buttonNorth");
        // Down to the ninja at (7, 4), select it, left to (6, 4), and press again to move it
        // there.
        Run("input <Gamepad>/dpad/down", "input <Gamepad>/buttonSouth", "input <Gamepad>/dpad/left", "input <Gamepad>/buttonSouth");
        Assert.Same(Tile(6, 4), ninja.currentTile);
        Run("input <Gamepad>/buttonNorth");
        Assert.True(ninja.combatTurnDone);
        Assert.Null(CombatManager.selectedUnit);

        // Up and right bring the cursor back to the samurai at (7, 5), then select it, then right
        // onto the soldier at (8, 5) to attack.
        Run("input <Gamepad>/dpad/up", "input <Gamepad>/dpad/right", "input <Gamepad>/buttonSouth", "input <Gamepad>/dpad/right", "input <Gamepad>/buttonSouth");
        Assert.Contains("melee", log.ToString());
        // End turn is ignored while the melee action is still playing; after a one-second wait the
        // same press ends the samurai's turn.
        Run("input <Gamepad>/buttonNorth");
        Assert.False(samurai.combatTurnDone);
        Run("wait 1", "input <Gamepad>/buttonNorth");
        Assert.True(samurai.combatTurnDone);
        Assert.False(samurai.unitMono.actionLeftIndicator.activeSelf);
    }

    [Fact]
    public void StickMovesTheCameraWhileHeldAndZoomToTileJumpsToTheCursor() {
        StartWithGamepad();
        Run("input <Gamepad>/leftStick 0 1", "input <Gamepad>/leftStick 0 0", "wait 0.5");
        // Expected y is 4 + 0.008 * 3 * 7.5 = 4.18, compared to four decimal places, and x stays
        // at 7.
        Assert.Equal(4 + 0.008 * 3 * 7.5, MainCamera().position.y, 4);
        Assert.Equal(7, MainCamera().position.x);

        // Holding left for a second drives x down to 0 and no further.
        Run("input <Gamepad>/leftStick -1 0", "wait 1");
        Assert.Equal(0, MainCamera().position.x);

        Run("input <Gamepad>/leftStick 0 0", "input <Gamepad>/leftStickPress");
        Assert.Equal(new Vector3(7, 5, -10), MainCamera().position);
    }

    [Fact]
    public void ShouldersAndScrollStepThroughPixelPerfectZoomLevels() {
        Camera camera = Root("Main Camera").GetComponent<Camera>();
        Assert.Equal(7.5f, camera.orthographicSize);
        Run("input <Gamepad>/rightShoulder");
        // Expected sizes follow 720 / (2 * 16 * n): n = 4 gives 5.625, n = 2 gives 11.25 and n = 1
        // gives 22.5. The starting 7.5 is not on that scale.
        Assert.Equal(720 / (2 * 16 * 4f), camera.orthographicSize);
        Run("input <Mouse>/scroll/y -120", "input <Mouse>/scroll/y -120");
        Assert.Equal(720 / (2 * 16 * 2f), camera.orthographicSize);
        // From 11.25, two left-shoulder presses end at 22.5, and one scroll of 120 returns to
        // 11.25.
        Run("input <Gamepad>/leftShoulder", "input <Gamepad>/leftShoulder");
        Assert.Equal(720 / (2 * 16f), camera.orthographicSize);
        Run("input <Mouse>/scroll/y 120");
        Assert.Equal(720 / (2 * 16 * 2f), camera.orthographicSize);
    }
}
