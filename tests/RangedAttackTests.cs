/*
 * Checks that ranged attacks depend on range and ammo, and that a ranged unit falls back to melee
 * beside a target, in one custom battle with hand-placed units.
 */
using UnityEngine;
using Xunit;

public class RangedAttackTests : SceneTest {
    [Fact]
    public void RangedUnitsShootOnlyWithinRangeAndWithAmmoAndFightNextToTheirTargetInMelee() {
        Run("button Custom Battle", "button Start");
        ParkUnits();
        Unit archer = UnitOf(0, 0), wizard = UnitOf(0, 9), near = UnitOf(1, 0), far = UnitOf(1, 1), beside = UnitOf(1, 2);
        Put(archer, 0, 0);
        Put(near, 3, 3);
        Put(far, 6, 0);

        // (6, 0) is red and clicking it does nothing, since it is out of range. (3, 3) is in
        // range, and the shot leaves 4 ammo. The 1.5 s wait lets the shot finish before the wizard
        // acts.
        Run("click 0 0", "hover 6 0");
        Assert.Equal(Red, Highlight(6, 0));
        Run("click 6 0", "hover 3 3");
        Assert.DoesNotContain("ranged", log.ToString());
        Assert.Equal(Green, Highlight(3, 3));
        Run("click 3 3");
        Assert.Contains("ranged", log.ToString());
        Assert.Equal(4, archer.currentAmmo);
        Assert.True(archer.unitMono.GetComponent<AudioSource>().isPlaying);
        Run("wait 1.5");

        Put(wizard, 0, 2);
        Put(beside, 1, 2);
        // With no ammo, the wizard cannot shoot (3, 3) and keeps its attack, but it fights the
        // adjacent (1, 2) in melee without using ammo.
        wizard.currentAmmo = 0;
        Run("click 0 2", "hover 3 3");
        Assert.Equal(Red, Highlight(3, 3));
        Run("click 3 3");
        Assert.Equal(1, wizard.currentAttacksPerTurn);
        Run("click 1 2");
        Assert.EndsWith("melee\n", log.ToString());
        Assert.Equal(0, wizard.currentAmmo);
    }
}
