/*
 * Defines the concrete unit types as Unit subclasses. Each constructor gives the unit a random
 * name, a type string and the stats that differ from the Unit defaults, then calls InitStats last
 * so the current values copy the maxima just set. Any field a constructor leaves unset keeps the
 * base value, such as range 1, one move, no ammo and one attack per turn.
 */
using UnityEngine;

// Simple Units
public class Archer : Unit {
    public Archer() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Archer";
        attack = 2;
        defense = 1;
        maxHealth = 1;
        maxAmmo = 5;
        range = 5;
        attackSoundName = AttackSoundName.Arrow;

        // Must stay after the stat assignments, because InitStats copies maxAmmo 5 into
        // currentAmmo; calling it earlier would leave the Archer with no shots.
        InitStats();
    }
}

public class Dummy : Unit {
    /// <summary>
    /// With attack 0 the attack roll is always 0, which can never exceed a defense roll, so a Dummy
    /// never lands a hit. It keeps the GeneralAttack sound by default.
    /// </summary>
    public Dummy() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Dummy";
        attack = 0;
        defense = 0;
        maxHealth = 10;

        InitStats();
    }
}

public class Mercenary : Unit {
    public Mercenary() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Mercenary";
        attack = 5;
        defense = 1;
        maxHealth = 3;
        attackSoundName = AttackSoundName.GeneralAttack;

        InitStats();
    }
}

public class Ninja : Unit {
    public Ninja() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Ninja";
        // Defense 0 makes its defense roll always 0, so any attack roll above 0 hits it.
        attack = 10;
        defense = 0;
        maxHealth = 1;
        maxMove = 3;
        attackSoundName = AttackSoundName.Sword;

        InitStats();
    }
}

public class Priest : Unit {
    public Priest() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Priest";
        attack = 1;
        defense = 1;
        maxHealth = 1;

        InitStats();
    }
}

public class Samurai : Unit {
    public Samurai() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Samurai";
        attack = 3;
        defense = 3;
        maxHealth = 3;
        maxAttacksPerTurn = 2;
        attackSoundName = AttackSoundName.Sword;

        InitStats();
    }
}

public class Soldier : Unit {
    public Soldier() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Soldier";
        attack = 3;
        defense = 3;
        maxHealth = 3;
        attackSoundName = AttackSoundName.Sword;

        InitStats();
    }
}

public class Spearman : Unit {
    public Spearman() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Spearman";
        attack = 5;
        defense = 1;
        maxHealth = 3;

        InitStats();
    }
}

public class Thief : Unit {
    public Thief() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Thief";
        attack = 3;
        defense = 3;
        maxHealth = 1;
        maxMove = 3;
        maxAttacksPerTurn = 3;
        attackSoundName = AttackSoundName.Sword;

        InitStats();
    }
}

public class Wizard : Unit {
    public Wizard() {
        unitName = NameList.GetRandomHumanName();
        unitType = "Wizard";
        attack = 5;
        defense = 1;
        maxHealth = 1;
        maxAmmo = 7;
        range = 3;
        attackSoundName = AttackSoundName.Fireball;

        InitStats();
    }
}
