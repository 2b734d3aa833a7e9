/*
 * Drives a battle HUD showing an avatar sprite, a ki percentage and a health bar with a trailing
 * damage bar. SetHp snaps the trailing bar and restarts a 0.8 second hold. Update then drains the
 * trailing bar toward the current health.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour
{
    public Image IMG_AVATAR;
    public Image IMG_HP;
    public Image IMG_DELAYHP;
    public Text TXT_KI;
    public Text TXT_HP;
    private const float Delay = 0.8f;
    private float delayTime;
    public void SetMaxHp (float maxHp)
    {

    }
    public void SetHp(float hp_, float maxHP)
    {
        // The trailing bar jumps straight to the old health when health had risen or the hold had
        // expired. After a hit from 0.5 to 0.3, it stays at 0.5 during the hold.
        if (IMG_HP.fillAmount > IMG_DELAYHP.fillAmount || delayTime < 0)
        {
            IMG_DELAYHP.fillAmount = IMG_HP.fillAmount;
        }
        delayTime = Delay;
        IMG_HP.fillAmount = hp_ / maxHP;
    }

    public void SetKi(float ki_)
    {
        // The cast truncates, so 99.9 shows as "99%".
        TXT_KI.text = string.Format("{0}%", (int)ki_);
    }

    public void SetAvatar(Sprite spr)
    {
        IMG_AVATAR.sprite = spr;
    }

    public void SetAvatar(string image)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", image));
    }

    private void Update()
    {
        delayTime -= Time.deltaTime;
        if (delayTime < 0)
        {
            // Once the hold ends, the bar drops 0.001 each frame, not scaled by time, and never
            // falls below current health.
            IMG_DELAYHP.fillAmount = Mathf.Max(IMG_HP.fillAmount, IMG_DELAYHP.fillAmount - 0.001f);
        }
    }
}
