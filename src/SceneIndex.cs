/// <summary>
/// Build indexes of the scenes; the boot scene is 0.
/// </summary>
public static class SceneIndex
{
    public const int MainScene = 1;
    public const int Battle = 3;
}
