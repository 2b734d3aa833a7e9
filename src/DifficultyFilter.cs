/// <summary>
/// Matches an AI config record when its diffcult value equals difficult.
/// </summary>
internal sealed class DifficultyFilter
{
    internal int difficult;

    internal bool MatchesDifficulty(ConfigAIRecord s)
    {
        return s.diffcult == difficult;
    }
}
