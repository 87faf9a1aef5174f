public enum MusicClipName
{
    //permanent main menu music
    MainMenu,

    // desert battle music
    CustomBattle,
    /// <summary>
    /// BossBattleOpening is set when a custom battle starts.
    /// </summary>
    BossBattleOpening,
    BossBattleLoop
}
