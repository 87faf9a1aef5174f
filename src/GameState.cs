/// <summary>
/// Game phases; SetState has no handler for the last two.
/// </summary>
public enum GameState
{
    FirstStart,
    MainMenu,
    CreateMap,
    SpawnUnits,
    StartNextEmperorCombatTurn,
    PlayerEmperorCombatTurn,
    AIEmperorCombatTurn,
    WaitingOnAction,
    DoneWithAction
}
