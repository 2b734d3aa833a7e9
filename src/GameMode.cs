/// <summary>
/// The match modes. GameManager.GetModeID counts six modes per difficulty, so the values run 0 to 5
/// and, with the difficulty, give the ConfigGameMode record id.
/// </summary>
public enum GameMode
{
    VERSUS,
    ARCADE,
    SURVIVAL,
    TRANING,
    TOURNAMENT,
    MAP,
}

/// <summary>
/// Ordered from easiest to hardest; the value is also the ConfigAI diffcult column.
/// </summary>
public enum GameDifficult
{
    EASY,
    MEDIUM,
    HARD,
    HELL,
}
