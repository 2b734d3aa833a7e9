/*
 * Hides its GameObject when enabled if any semicolon-separated package id in IAPPackageIDs has
 * been bought, then disables itself so the check runs once.
 */
using System;
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class CheckIAP : MonoBehaviour
{
    public string IAPPackageIDs;
    public bool Disable;

    void OnEnable()
    {
        if (Disable) return;

        string[] listId = IAPPackageIDs.Split(';');
        for (int i = 0; i < listId.Length; ++i)
        {
            // The remove-ads id also counts as bought when AdsManager reports the purchase.
            if (Singleton<GameDataManager>.I.IsBoughtIAPPack(listId[i]) || ( listId[i] == "com.dragon.removeads" && SingletonMono<AdsManager>.I.IsBoughtRemoveAds()))
            {
                this.enabled = false;
                this.gameObject.SetActive(false);
                break;
            }
        }

        this.enabled = false;
    }
}
