/*
 * Base class for all unit types. It holds per-instance state such as owner, tile and ammo,
 * alongside type stats that subclasses set in their constructors before calling InitStats. Attack
 * resolves a hit roll and asks the defender's UnitMono to play out the damage. Health only drops
 * later, when UnitMono calls TakeDamage.
 */
using System;
using UnityEngine;

public abstract class Unit {
    // fields
    #region Specific for unit instance
    public Emperor owner;
    public int maxAmmo = 0;
    public int currentAmmo;
    public int kills = 0;
    public int experience = 0;
    public int level = 0;
    public GridTile currentTile;
    public UnitMono unitMono;
    public bool combatTurnDone = false;
    #endregion

    #region Generic for unit type
    public string unitName = ""; // specific name
    public string unitType = ""; // generic name
    public int attack = 1;
    public int defense = 1;
    public int maxHealth = 1;
    public int currentHealth = 1;
    public int range = 1;
    public int maxMove = 1;
    public int currentMove = 1;
    public int maxAttacksPerTurn = 1;
    public int currentAttacksPerTurn;
    public AttackSoundName attackSoundName = AttackSoundName.GeneralAttack;
    #endregion

    // methods
    protected virtual void InitStats() {
        currentAmmo = maxAmmo;
        currentHealth = maxHealth;
        currentMove = maxMove;
        currentAttacksPerTurn = maxAttacksPerTurn;
    }

    // Common

    public virtual void StartNewCombatTurn() {
        unitMono.StartNewCombatTurn();
        // Only moves, attacks and the done flag reset each turn; ammo and health carry over.
        currentMove = maxMove;
        currentAttacksPerTurn = maxAttacksPerTurn;
        combatTurnDone = false;
    }

    public virtual bool Attack(Unit defender) {
        int chanceOfMissing = 1; // always 1 more, to give chance of always missing, or not (worst case)
        int attackRoll, defenseRoll;

        // Both rolls run from 0 up to the stat inclusive, and the attacker must beat the
        // defender's roll strictly. For example, attack 3 against defense 3 draws 0 to 3 on each
        // side, and a tie misses.
        attackRoll = UnityEngine.Random.Range(0, attack + chanceOfMissing);
        defenseRoll = UnityEngine.Random.Range(0, defender.defense + chanceOfMissing);

        if (attackRoll > defenseRoll) { // attacker wins
            // The integer Range excludes its upper bound, so attack 10 gives ceil(3.33) = 4 and
            // damage from 1 to 3.
            int damageDealt = UnityEngine.Random.Range(1, (int)Mathf.Ceil(attack / 3f));
            Debug.Log(unitName + " (" + unitType + ") hit " + defender.unitName + " (" + defender.unitType + ") for " + damageDealt + " damage");

            defender.unitMono.TakeDamage(damageDealt);
            return true;
        } else { // defender wins
            Debug.Log(unitName + " (" + unitType + ") missed " + defender.unitName + " (" + defender.unitType + ")");
            return false;
        }
    }

    public virtual void TakeDamage(int damage) {
        currentHealth -= damage;
        if (currentHealth <= 0) {
            Debug.Log(unitName + " (" + unitType + ") has died");
        }
    }

    #region other
    public enum AttackSoundName { Sword, Arrow, Fireball, GeneralAttack }


    #endregion
}
