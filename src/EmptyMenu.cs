using AFramework.UI;

/// <summary>
/// A menu that shows nothing, pushed while a match is on screen.
/// </summary>
public class EmptyMenu : BaseUIMenu
{
}
