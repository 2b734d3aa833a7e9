using AFramework;
using UnityEngine.SceneManagement;

/// <summary>
/// Pauses the game while help is open and resumes it when help closes; outside a match (the
/// settings menu) there is no game to pause.
/// </summary>
public class HelpDialog : BaseDialog
{
    public override void WalkIn()
    {
        base.WalkIn();
        if (SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle)
            SingletonMono<InGameManager>.I.OnPause();
    }
    public override void WalkOut()
    {
        base.WalkOut();
        if (SceneManager.GetActiveScene().buildIndex == SceneIndex.Battle)
            SingletonMono<InGameManager>.I.OnResume();
    }
}
