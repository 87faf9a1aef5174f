/*
 * Gives a Unit its on-screen object and plays each combat action out over time. Attacks, hits and
 * deaths are sequenced by sound: Update waits until the AudioSource falls silent, then resolves
 * the pending attack, applies pending damage or removes a dead unit, moving the game state from
 * WaitingOnAction to DoneWithAction. Selection, turn completion and the round check run through
 * CombatManager.
 */
using UnityEngine;

public class UnitMono : MonoBehaviour {
    public Unit unit;
    public Transform healthBar;
    public GameObject actionLeftIndicator;
    public GameObject unitGraphics;
    public SpriteRenderer baseGraphics;
    public SpriteRenderer detailsGraphics;

    public bool isBlinking = false;
    public bool isAttacking = false;
    public bool isDying = false;
    public int pendingDamage = 0; // if not 0, its the amount to be damaged

    private float blinkFrequency = 0.5f;
    private float newBlinkTiming;

    protected float normalVolume = 0.45f;
    protected float deathVolume = 1f;

    protected AudioClip attackSound;
    protected AudioClip hitSound;
    protected AudioClip dieSound;
    protected AudioSource audioSource;

    protected Unit targetUnit;


    public void Update() {
        // alternate unit sprite renderer toggle
        if (isBlinking && Time.time >= newBlinkTiming) {
            // Hides or shows the graphics every 0.5 seconds while selected, so one full blink
            // takes a second.
            newBlinkTiming = Time.time + blinkFrequency;
            unitGraphics.SetActive(!unitGraphics.activeSelf);
        }

        // handle actions (end turn after they are finished ie: after soundeffect)
        if (!audioSource.isPlaying) {
            // The checks are ordered so that one step resolves per silence. The attack resolves
            // first, the defender's hit sound then plays on its own object, and once that sound
            // ends the defender applies the damage here.
            if (isAttacking) {
                GameManager.SetState(GameState.DoneWithAction);
                isAttacking = false;
                unit.Attack(targetUnit);
                CheckIfTurnIsOver();
            } else if (pendingDamage > 0) {
                GameManager.SetState(GameState.DoneWithAction);
                unit.TakeDamage(pendingDamage);

                // handle object destruction
                if (unit.currentHealth <= 0) {
                    // A dead unit plays its death sound first; the isDying branch below removes it
                    // only after that sound ends.
                    isDying = true;
                    audioSource.volume = deathVolume;
                    audioSource.PlayOneShot(dieSound);
                } else {
                    RefreshHealthBar();
                }

                // Cleared after use so the damage is applied once.
                pendingDamage = 0;
            } else if (isDying) {
                GameManager.SetState(GameState.DoneWithAction);
                CombatManager.RemoveUnitFromCombat(unit);
                Destroy(gameObject);
            }
        }
    }

    public void Init() {
        // Finds children by fixed names, so the prefab must keep these paths or Find returns null
        // and the following lines fail.
        healthBar = gameObject.transform.Find("HealthBar").Find("Bar").Find("Square");
        actionLeftIndicator = gameObject.transform.Find("ActionLeftIndicator").gameObject;
        actionLeftIndicator.SetActive(false);

        unitGraphics = transform.Find("Graphics").gameObject;
        baseGraphics = transform.Find("Graphics").Find("Unit").GetComponent<SpriteRenderer>();
        detailsGraphics = transform.Find("Graphics").Find("Details").GetComponent<SpriteRenderer>();

        Sprite spriteDetails = Resources.Load<Sprite>("UnitGraphics/" + unit.unitType + "Details");
        // A details sprite is optional; without one the existing sprite stays, still tinted with
        // the owner colour.
        if (spriteDetails != null) {
            detailsGraphics.sprite = spriteDetails;
        }
        baseGraphics.sprite = Resources.Load<Sprite>("UnitGraphics/" + unit.unitType);
        detailsGraphics.color = unit.owner.emperorColor;

        audioSource = gameObject.GetComponent<AudioSource>();
        attackSound = Resources.Load<AudioClip>("Audio/Special Effects/Combat/" + unit.attackSoundName.ToString());
        hitSound = Resources.Load<AudioClip>("Audio/Special Effects/Combat/Hit");
        dieSound = Resources.Load<AudioClip>("Audio/Special Effects/Combat/Die");
        audioSource.clip = attackSound;

        // color emperor owner indicator
        Color tempColor = unit.owner.emperorColor;
        gameObject.transform.Find("UnitOwnerIndicator").Find("Fill").GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.3f);
        gameObject.transform.Find("UnitOwnerIndicator").Find("Fill").Find("Border").GetComponent<SpriteRenderer>().color = tempColor;

        // Init unit init stats
        unit.currentAmmo = unit.maxAmmo;
        unit.currentHealth = unit.maxHealth;
        unit.currentMove = unit.maxMove;
        RefreshHealthBar();
    }

    public void MoveToTile(GridTile newTile) {
        // Each call costs one move, whatever the distance to newTile.
        unit.currentMove--;

        // switch tiles
        unit.currentTile.unitOnTile = null;
        unit.currentTile = newTile;
        unit.currentTile.unitOnTile = this;

        // move unit gameobject to tile position
        gameObject.transform.position = newTile.position;

        CheckIfTurnIsOver();
    }

    public void SpawnAtTile(GridTile tileToSpawn, Unit unit) {
        this.unit = unit;
        unit.currentTile = tileToSpawn;
        transform.position = tileToSpawn.position;
        // Init runs last because it reads this.unit for sprites, sounds and colours.
        Init();
    }

    public void MeleeAttack(UnitMono target) {
        if (GameManager.gameState != GameState.WaitingOnAction) {
            GameManager.SetState(GameState.WaitingOnAction);
            // Rejected while another action is still resolving. The attack itself is applied in
            // Update once the attack sound ends.
            isAttacking = true;

            audioSource.volume = normalVolume;
            audioSource.PlayOneShot(attackSound);
            unit.currentMove = 0; // prevents the range one
            unit.currentAttacksPerTurn--;

            targetUnit = target.unit;
        }
    }

    public void RangedAttack(UnitMono target) {
        if (GameManager.gameState != GameState.WaitingOnAction) {
            GameManager.SetState(GameState.WaitingOnAction);
            isAttacking = true;

            audioSource.volume = normalVolume;
            audioSource.PlayOneShot(attackSound);
            unit.currentMove = 0; // prevents the range one
            unit.currentAttacksPerTurn--;
            // Unlike MeleeAttack, this also spends one ammo.
            unit.currentAmmo--;

            targetUnit = target.unit;
        }
    }

    public void CheckIfTurnIsOver() {
        Debug.Log("Checking if turn is over for " + name + " moves: " + unit.currentMove + ", attacks: " + unit.currentAttacksPerTurn);

        // The turn ends once both counters reach 0. Since an attack sets moves to 0, a Samurai
        // with 2 attacks finishes after its second attack.
        if (unit.currentMove <= 0 && unit.currentAttacksPerTurn <= 0) {
            Debug.Log("Turn is over");
            CombatTurnOver();
        }
    }

    public void CombatTurnOver() {
        actionLeftIndicator.SetActive(false);

        unit.combatTurnDone = true;
        // Expects a unit to be selected, since UnselectUnit stops that unit's blinking.
        CombatManager.UnselectUnit();

        bool isCombatRoundOver = true;

        // check other units turns to see if we go onto next empire turn
        foreach (Unit unit in CombatManager.GetUnitListWhoseTurnItCurrentlyIs()) {
            if (!unit.combatTurnDone) {
                isCombatRoundOver = false;
                break;
            }
        }

        if (isCombatRoundOver) GameManager.SetState(GameState.StartNextEmperorCombatTurn);
    }

    public void StartNewCombatTurn() {
        actionLeftIndicator.SetActive(true);
    }

    public void TakeDamage(int amount) {
        GameManager.SetState(GameState.WaitingOnAction);
        pendingDamage = amount;

        audioSource.volume = normalVolume;
        audioSource.PlayOneShot(hitSound);
    }

    public void RefreshHealthBar() {
        // adjust for structure of square
        float newPos = ((float)unit.currentHealth / unit.maxHealth - 1f) * 0.76f;
        healthBar.position = new Vector3(newPos + gameObject.transform.position.x, healthBar.position.y, healthBar.position.z);
    }

    public void StartBlinking() {
        isBlinking = true;
    }

    public void StopBlinking() {
        isBlinking = false;
        // Forces the graphics back on, in case blinking stopped during the hidden phase.
        unitGraphics.SetActive(true);
    }

    public void ClickedOnUnit() {
        // If nothing is select and it is the owners's turn then select the unit
        if (CombatManager.selectedUnit == null && unit.owner == CombatManager.currentTurnEmperor && !unit.combatTurnDone) CombatManager.SelectUnit(unit);
        // If a unit is already selected and that unit is clicked, unselect it
        else if (CombatManager.selectedUnit != null && CombatManager.selectedUnit == unit) CombatManager.UnselectUnit();
        // If a unit is selected and an enemy unit is clicked, attack it
        else if (CombatManager.selectedUnit != null && CombatManager.selectedUnit.owner != unit.owner) {
            // An enemy can be hit when adjacent, or when inside range with ammo left, and only
            // while the selected unit has attacks left.
            if ((unit.currentTile.TileIsAdjacentToSelectedUnit() || (unit.currentTile.TileIsInsideAttackRangeOfSelectedUnit() && CombatManager.selectedUnit.currentAmmo > 0)) && CombatManager.selectedUnit.currentAttacksPerTurn > 0) {
                // Adjacency is checked first, so a ranged unit next to its target makes a melee
                // attack and spends no ammo.
                if (unit.currentTile.TileIsAdjacentToSelectedUnit()) { Debug.Log("melee"); CombatManager.selectedUnit.unitMono.MeleeAttack(this); }
                else { Debug.Log("ranged"); CombatManager.selectedUnit.unitMono.RangedAttack(this); }
            }
        }

    }
}
