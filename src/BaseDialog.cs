/*
 * Base class for the dialogs DialogManager spawns; subclasses override Setup and WalkIn/WalkOut,
 * and OnBack plays a click then hides the current dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseDialog : CachedMonoBehaviour
{
    public DialogIndex dialogID;
    public List<Texture2D> texturesUnloadWhenDestroy;

    protected RectTransform contentRect;

    void Awake()
    {
        // Each dialog prefab needs a child named "Content" with a RectTransform, or Awake fails.
        contentRect = transform_.Find("Content").GetComponent<RectTransform>();
    }

    public virtual void Setup(DialogParams dialogParams)
    {
    }

    public virtual void WalkIn()
    {
    }

    public virtual void WalkOut()
    {
    }

    public void OnBack()
    {
        AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
