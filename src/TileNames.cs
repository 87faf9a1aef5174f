/// <summary>
/// Tile kinds; each name must match a GridTile subclass name.
/// </summary>
public enum TileNames
{
    GrassTile,
    RiverTile,
    ForestTile,
    BridgeTile
}
