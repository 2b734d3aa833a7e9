/*
 * Fills one tournament bracket slot: SetFighter shows the named fighter's avatar, or GlobalGUI's
 * QuestionSprite when no config record matches, and SetLose greys the icon and shows the lose
 * marker.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class TournamentFighterUI : MonoBehaviour {

    public Image FighterIcon;
    public Image LoseImage;

    public void SetFighter(string fighterName){
        var fighter = ConfigDataManager.configFighter.records.Find (x => x.name == fighterName);
        FighterIcon.sprite = fighter == null ? SingletonMono<GlobalGUI>.I.QuestionSprite : Resources.Load<Sprite> (string.Format ("UI/MenuAvatar/{0}", fighter.image));
        // Clearing the material undoes the grayscale set by an earlier SetLose when the slot is
        // reused.
        FighterIcon.material = null;
        FighterIcon.preserveAspect = true;

        if (fighterName == Singleton<TournamentManager>.I.GetPlayerFighterName ()) {
            GetComponent<Image> ().sprite = SingletonMono<GlobalGUI>.I.PlayerTournamentBGSprite;
        }

        LoseImage.gameObject.SetActive (false);
    }
    public void SetLose(){
        FighterIcon.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        LoseImage.gameObject.SetActive (true);
        
    }
}
