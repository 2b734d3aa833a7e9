using AFramework;

/// <summary>
/// Pauses the game while help is open and resumes it when help closes.
/// </summary>
public class HelpDialog : BaseDialog
{
    public override void WalkIn()
    {
        base.WalkIn();
        SingletonMono<InGameManager>.I.OnPause();
    }
    public override void WalkOut()
    {
        base.WalkOut();
        SingletonMono<InGameManager>.I.OnResume();
    }
}
