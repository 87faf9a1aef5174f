/*
 * Plays the custom battle with mouse commands (hover, click, drag and wait) and checks highlights,
 * selection, movement, attacks, deaths, turn order and the camera. The constructor starts the
 * battle and parks every unit east of the river, so each test puts its own units, picked by
 * emperor list and index, on empty grass. Timed effects are stepped with wait commands, and hit or
 * miss results rest on the fixed random seed set before each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Aldric's units are list 0 (Archer, Mercenary, Mercenary, Ninja, Samurai, ...), Bob's list 1 (Soldier x3, Mercenary x4, Archer x3).</summary>
public class MouseBattleTests : SceneTest {
    public MouseBattleTests() {
        Run("button Custom Battle", "button Start");
        ParkUnits();
    }

    /// <summary>Aldric's Archer at (1, 1), his spent Mercenary at (0, 0), Bob's Soldier at (2, 2).</summary>
    static Unit PutArcherBesideASpentFriendAndAnEnemy() {
        Put(UnitOf(0, 0), 1, 1);
        Put(UnitOf(0, 1), 0, 0);
        Put(UnitOf(1, 0), 2, 2);
        UnitOf(0, 1).combatTurnDone = true;
        return UnitOf(0, 0);
    }

    [Fact]
    public void HoverShowsWhatAClickWouldDo() {
        PutArcherBesideASpentFriendAndAnEnemy();

        // Before any selection, hovering shows green on a ready own unit, red on a spent friend or
        // an enemy, and white on empty grass. Only the hovered tile is lit.
        Run("hover 1 1");
        Assert.Equal(Green, Highlight(1, 1));
        Run("hover 0 0");
        Assert.Null(Highlight(1, 1));
        Assert.Equal(Red, Highlight(0, 0));
        Run("hover 2 2");
        Assert.Equal(Red, Highlight(2, 2));
        Run("hover 4 1");
        Assert.Equal(White, Highlight(4, 1));

        // With the archer selected, green marks a neighbour to move to, the archer's own tile and
        // the enemy to shoot. The spent friend and (3, 1), two tiles away, are red.
        Run("click 1 1", "hover 1 2");
        Assert.Equal(Green, Highlight(1, 2));
        Run("hover 1 1");
        Assert.Equal(Green, Highlight(1, 1));
        Run("hover 2 2");
        Assert.Equal(Green, Highlight(2, 2));
        Run("hover 0 0");
        Assert.Equal(Red, Highlight(0, 0));
        Run("hover 3 1");
        Assert.Equal(Red, Highlight(3, 1));
    }

    [Fact]
    public void ClickSelectsAReadyUnitThatBlinksAndClickAgainUnselectsIt() {
        Unit archer = PutArcherBesideASpentFriendAndAnEnemy();

        // Clicking an enemy or a spent unit selects nothing.
        Run("click 2 2", "click 0 0");
        Assert.Null(CombatManager.selectedUnit);

        Run("click 1 1");
        Assert.Same(archer, CombatManager.selectedUnit);
        GameObject graphics = archer.unitMono.unitGraphics;
        bool shown = graphics.activeSelf;
        // Half a second later the selected unit's graphics have toggled, which is the blink.
        Run("wait 0.5");
        Assert.NotEqual(shown, graphics.activeSelf);

        Run("click 1 1");
        Assert.Null(CombatManager.selectedUnit);
        // Unselecting leaves the graphics shown, whatever the blink phase was.
        Assert.True(graphics.activeSelf);
    }

    [Fact]
    public void SelectedUnitMovesOnlyOntoAnEmptyPassableNeighbour() {
        Unit ninja = UnitOf(0, 3), friend = UnitOf(0, 1);
        Put(ninja, 8, 1);
        Put(friend, 7, 2);

        // The river at (9, 1), the friend's tile (7, 2) and the two-step (6, 1) are all refused,
        // so no move is spent.
        Run("click 8 1", "click 9 1", "click 7 2", "click 6 1");
        Assert.Same(ninja.currentTile, Tile(8, 1));
        Assert.Equal(3, ninja.currentMove);

        Run("click 7 1");
        Assert.Same(Tile(7, 1), ninja.currentTile);
        Assert.Same(ninja.unitMono, Tile(7, 1).unitOnTile);
        Assert.True(Tile(8, 1).unitOnTile == null);
        Assert.Equal(new Vector3(7, 1, 0), ninja.unitMono.transform.position);
        // One step costs one move, taking it from 3 to 2.
        Assert.Equal(2, ninja.currentMove);

        Put(ninja, 5, 3);
        // (4, 4) is refused from (5, 3) even though moves are left.
        Run("click 4 4");
        Assert.Same(Tile(5, 3), ninja.currentTile);
    }

    [Fact]
    public void MeleeAttackRollsAfterItsSoundAndDamageFollowsTheHitSound() {
        Unit samurai = UnitOf(0, 4), soldier = UnitOf(1, 0);
        Put(samurai, 1, 1);
        Put(soldier, 2, 1);
        Transform bar = soldier.unitMono.healthBar;

        // The attack stays pending while its sound plays. Moves drop to 0, one attack remains, and
        // clicking the samurai again does not unselect it.
        Run("click 1 1", "click 2 1");
        Assert.Equal(GameState.WaitingOnAction, GameManager.gameState);
        Assert.True(samurai.unitMono.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, samurai.currentMove);
        Assert.Equal(1, samurai.currentAttacksPerTurn);
        Run("click 1 1");
        Assert.Same(samurai, CombatManager.selectedUnit);

        // The roll is logged after 0.5 s, but health drops only after another 0.5 s. The bar then
        // sits at x = 2 + (2/3 - 1) * 0.76 ≈ 1.7467.
        Run("wait 0.5");
        Assert.Contains("hit " + soldier.unitName + " (Soldier) for 1 damage", log.ToString());
        Assert.Equal(3, soldier.currentHealth);
        Run("wait 0.5");
        Assert.Equal(2, soldier.currentHealth);
        Assert.Equal(2 + (2f / 3 - 1) * 0.76f, bar.position.x, 4);

        // The second attack uses the last one, so the turn ends and the selection clears even
        // though it missed.
        Run("click 2 1", "wait 0.5");
        Assert.Contains("missed " + soldier.unitName, log.ToString());
        Assert.True(samurai.combatTurnDone);
        Assert.False(samurai.unitMono.actionLeftIndicator.activeSelf);
        Assert.Null(CombatManager.selectedUnit);
    }

    [Fact]
    public void KilledUnitDiesAfterItsSoundAndLeavesItsTileEmpty() {
        Unit ninja = UnitOf(0, 3), archer = UnitOf(1, 7), mercenary = UnitOf(0, 1);
        Put(ninja, 1, 1);
        Put(archer, 2, 1);
        Put(mercenary, 3, 2);

        // After 1 s the archer is dying but still listed. After 0.5 s more it is removed, its tile
        // is emptied and the unit count falls from 31 to 30.
        Run("click 1 1", "click 2 1", "wait 1");
        Assert.Contains(archer, CombatManager.unitList[1]);
        Assert.True(archer.unitMono.isDying);
        Run("wait 0.5");
        Assert.DoesNotContain(archer, CombatManager.unitList[1]);
        Assert.True(Tile(2, 1).unitOnTile == null);
        Assert.Equal(30, Root("Units").transform.childCount);

        Run("hover 2 2", "hover 2 1");
        Assert.Equal(White, Highlight(2, 1));
        // The freed tile is lit white, and a unit can move onto it.
        Run("click 3 2", "click 2 1");
        Assert.Same(Tile(2, 1), mercenary.currentTile);
    }

    [Fact]
    public void TurnPassesWhenEveryUnitIsDoneAndSkipsAnEmperorWithNoUnits() {
        // Emptying Japan's list, index 2, makes the turn order skip that emperor and log that it
        // has no units.
        foreach (Unit ninja in CombatManager.unitList[2].ToList()) CombatManager.RemoveUnitFromCombat(ninja);

        EndEveryTurn();
        Assert.Contains("Starting turn 1: Bob", log.ToString());
        Assert.False(UnitOf(0, 0).unitMono.actionLeftIndicator.activeSelf);
        Assert.True(UnitOf(1, 0).unitMono.actionLeftIndicator.activeSelf);

        EndEveryTurn();
        Assert.Contains("Japan has no units left", log.ToString());
        Assert.Contains("Starting turn 3: Thief", log.ToString());

        EndEveryTurn();
        // After Thief the turn wraps back to Aldric, and his units' done flags are cleared.
        Assert.EndsWith("Starting turn 0: Aldric\n", log.ToString());
        Assert.False(UnitOf(0, 0).combatTurnDone);
    }

    /// <summary>
    /// Ends the turn of every unit of the current emperor. ToList takes a snapshot, so the loop
    /// walks a fixed set.
    /// </summary>
    static void EndEveryTurn() {
        foreach (Unit unit in CombatManager.GetUnitListWhoseTurnItCurrentlyIs().ToList()) {
            CombatManager.SelectUnit(unit);
            unit.unitMono.CombatTurnOver();
        }
    }

    [Fact]
    public void DragMovesTheCameraTheOtherWayWithinTheMapWithoutClickingTheTile() {
        Put(UnitOf(0, 0), 7, 4);

        // Dragging two tiles left moves the camera right, to x = 7 + 2 / (2 * 7.5 * 16 / 9) * 3 *
        // 7.5 = 8.6875, checked to three places. No unit is selected, although the drag starts on
        // one.
        Run("drag 7 4 5 4");
        Assert.Null(CombatManager.selectedUnit);
        Assert.Equal(7 + 2 / (2 * 7.5 * 16 / 9) * 3 * 7.5, MainCamera().position.x, 3);
        Assert.Equal(4, MainCamera().position.y, 3);
        Assert.Equal(-10, MainCamera().position.z);

        // A fourteen-tile drag to the right would carry the camera past the map's left edge, so x
        // is held at 0.
        Run("drag 0 4 14 4");
        Assert.Equal(0, MainCamera().position.x);
    }
}
