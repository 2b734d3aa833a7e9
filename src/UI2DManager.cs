/*
 * Switches between 2D menu screens so that exactly the selected one is active.
 */
using AFramework;
using UnityEngine;

public class UI2DManager : SingletonMono<UI2DManager>
{
    public GameObject[] UIList;
    public void ShowUI(UI2D ui)
    {
        int count = UIList.Length;
        int uiIndex = (int)ui;
        for (int i = 0; i < count; i++)
        {
            // The enum order must match UIList order. For example, SHOP (3) activates only
            // UIList[3].
            UIList[i].SetActive(i == uiIndex);
        }
    }

    public enum UI2D
    {
        MENU,
        ARCADE,
        VERSUS,
        SHOP,
        SELECTMODE,
    }
}
