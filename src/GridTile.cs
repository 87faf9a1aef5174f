/*
 * Base behaviour for every map tile. Subclasses set color, name and passability in their
 * constructors, and Init applies the color and configures the child OffsetFilter and
 * HighlightFilter objects. When the pointer enters a tile, its highlight is colored by what the
 * selected unit, or the current emperor when nothing is selected, could do there. A quick click,
 * under 0.25 seconds, triggers the tile: it either passes the click to the unit on it or moves the
 * selected unit onto it. Every press and release is also reported to CameraMovement. Selection and
 * turn state are read from CombatManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class GridTile : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    protected Color tileColor;
    protected string tileName;
    public bool isPassable;

    public Vector2 position;
    protected Color mouseOverHighlightColor;
    protected Color validInputHighlightColor;
    protected Color invalidInputHighlightColor;
    /// <summary>
    /// Holds the Time.time value at the moment of the press, not an elapsed duration.
    /// </summary>
    protected float clickAndHoldTimer;

    protected Vector2 clickPosition;
    protected Vector2 cameraPosition;

    public UnitMono unitOnTile;
    protected GameObject offsetFilter;
    protected GameObject highlightFilter;
    protected SpriteRenderer highlightFilterRenderer;


    /// <summary>
    /// The tile prefab needs a SpriteRenderer plus children named OffsetFilter and HighlightFilter,
    /// the latter with its own SpriteRenderer.
    /// </summary>
    public virtual void Init(bool isOffset, Vector2 position)
    {
        this.position = position;

        // set sprite
        gameObject.GetComponent<SpriteRenderer>().color = tileColor;
        // set offset filter
        offsetFilter = gameObject.transform.Find("OffsetFilter").gameObject;
        offsetFilter.SetActive(isOffset);
        // set highlight filter 
        highlightFilter = gameObject.transform.Find("HighlightFilter").gameObject;
        highlightFilterRenderer = highlightFilter.GetComponent<SpriteRenderer>();
        highlightFilter.SetActive(false);

        // The highlight colors are only set here, so HighlightTile relies on Init having run.
        mouseOverHighlightColor = new Color(1, 1, 1, 0.7f);     // whiteish
        validInputHighlightColor = new Color(0.4f, 1f, 0.4f, 0.7f); // greenish
        invalidInputHighlightColor = new Color(1f, 0.4f, 0.4f, 0.7f);   // reddish
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        clickAndHoldTimer = Time.time;
        CameraMovement.Clicked();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        CameraMovement.StoppedClicking();

        // if clicked for less than 0.25 seconds
        if (clickAndHoldTimer > Time.time - 0.25f)
        {
            TriggerTile();
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        HighlightTile();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        UnHighlightTile();
    }

    /// <summary>
    /// True when both axis differences are at most 1, so diagonals count, and so does the selected
    /// unit's own tile (0,0).
    /// </summary>
    public bool TileIsAdjacentToSelectedUnit()
    {
        if (CombatManager.selectedUnit != null)
        {
            int xDiff = (int)Mathf.Abs(CombatManager.selectedUnit.currentTile.position.x - position.x);
            int yDiff = (int)Mathf.Abs(CombatManager.selectedUnit.currentTile.position.y - position.y);
            if (xDiff == 0 || xDiff == 1)
            {
                if (yDiff == 0 || yDiff == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool TileIsInsideAttackRangeOfSelectedUnit()
    {
        // Measured as adjacency is: the larger of the x and y differences, up to the unit's range.
        if (CombatManager.selectedUnit == null) return false;
        Vector2 unitPosition = CombatManager.selectedUnit.currentTile.position;
        // With range 2, a tile at offset (2,1) is inside and one at (3,0) is not.
        return Mathf.Abs(unitPosition.x - position.x) <= CombatManager.selectedUnit.range && Mathf.Abs(unitPosition.y - position.y) <= CombatManager.selectedUnit.range;
    }

    /// <summary>
    /// Checks run in priority order and the first match wins: the selected unit's own tile, then a
    /// free adjacent move target, then an enemy within attack reach.
    /// </summary>
    public void HighlightTile()
    {
        highlightFilter.SetActive(true);
        // unit selected
        if (CombatManager.selectedUnit != null)
        {
            // hovering over own selected unit
            if (CombatManager.selectedUnit.currentTile == this)
            {
                highlightFilterRenderer.color = validInputHighlightColor;
            }
            // hovering over tile adjacent to selected unit that has moves left that is passable and open
            else if (CombatManager.selectedUnit.currentMove > 0 && TileIsAdjacentToSelectedUnit() && unitOnTile == null && isPassable)
            {
                highlightFilterRenderer.color = validInputHighlightColor;
            }
            // hovering over tile with an attackable unitMono ontop of it
            else if (CombatManager.selectedUnit.currentAttacksPerTurn > 0)
            {
                // Adjacent targets need no ammo; targets farther out but within range need
                // currentAmmo above zero.
                if (TileIsAdjacentToSelectedUnit() || (TileIsInsideAttackRangeOfSelectedUnit() && CombatManager.selectedUnit.currentAmmo > 0))
                {
                    // Empty tiles and units of the selected unit's own owner are shown as invalid
                    // targets.
                    if (unitOnTile != null && CombatManager.selectedUnit.owner != unitOnTile.unit.owner)
                    {
                        highlightFilterRenderer.color = validInputHighlightColor;
                    }
                    else { highlightFilterRenderer.color = invalidInputHighlightColor; }
                }
                else { highlightFilterRenderer.color = invalidInputHighlightColor; }
            }
            else { highlightFilterRenderer.color = invalidInputHighlightColor; }
        }
        // no unit selected
        else
        {
            // hovering over available unit as current turn emperor
            if (unitOnTile != null && unitOnTile.unit.owner == CombatManager.currentTurnEmperor && !unitOnTile.unit.combatTurnDone)
            {
                highlightFilterRenderer.color = validInputHighlightColor;
            }
            // hovering over used unit as current turn emperor or waiting on inputbut not selected
            else if (unitOnTile != null && unitOnTile.unit.owner == CombatManager.currentTurnEmperor && unitOnTile.unit.combatTurnDone ||
                unitOnTile != null && unitOnTile.unit.owner != CombatManager.currentTurnEmperor)
            {
                highlightFilterRenderer.color = invalidInputHighlightColor;
            }
            else { highlightFilterRenderer.color = mouseOverHighlightColor; }
        }
    }
    public void UnHighlightTile()
    {
        highlightFilter.SetActive(false);
    }

    public void TriggerTile()
    {
        // Clicks are ignored while an action is in progress.
        if (GameManager.gameState != GameState.WaitingOnAction)
        {
            // hovering over unit (selects the unit)
            if (unitOnTile != null)
            {
                // Any occupied tile hands the click to its UnitMono, friend or foe, so the move
                // branch below never sees an occupied tile.
                unitOnTile.ClickedOnUnit();
            }
            // hovering over tile with selected unit
            else if (CombatManager.selectedUnit != null && isPassable && TileIsAdjacentToSelectedUnit() && CombatManager.selectedUnit.currentMove > 0)
            {
                CombatManager.selectedUnit.unitMono.MoveToTile(this);
            }
        }
    }

}
