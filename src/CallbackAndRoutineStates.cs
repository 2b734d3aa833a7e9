/// <summary>
/// Holds the state and callbacks used by menu routines and ad rewards. The routine classes keep a
/// current value, a state number and a disposed flag. The filter and callback classes capture
/// fields that their methods compare or pass on. Dispose ends a routine by setting state to -1, and
/// Reset always throws, so a routine cannot be restarted. CasinoRewardCallback pays out through its
/// routine's casinoMenu, so routine and casinoMenu must both be set before either payout path runs.
/// </summary>
internal sealed class TutorialBattleStarter {
    internal object current;
    internal bool disposed;
    internal int state;
    private static System.Action onBattleEntered;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        // A state of -1 marks the routine as finished, and disposed is set alongside it.
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
    private static void ShowEmptyMenu() {
        // Pushes the menu named EmptyMenu, the blank menu shown during a match, with no
        // parameters.
        AFramework.UI.CanvasManager.Push("EmptyMenu", null);
    }
}
internal sealed class ConfigDataLoader {
    internal System.Action callBack;
    internal object current;
    internal bool disposed;
    internal int state;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
}
internal sealed class PackageIdFilter {
    internal string packageID;
    /// <summary>
    /// string == is ordinal and case-sensitive. A null id matches only when packageID is also null.
    /// </summary>
    internal bool MatchesPackageId(string id) {
        return id == packageID;
    }
}
internal sealed class CasinoIntroRoutine {
    internal double elapsedSeconds;
    internal CasinoMenu casinoMenu;
    internal object current;
    internal bool disposed;
    internal int state;
    private static System.Func<bool> saveDataLoadedCheck;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// True once DataManager holds a saveData object. Until then the casino intro has no save data
    /// to read.
    /// </summary>
    private static bool IsSaveDataLoaded() {
        return !(AFramework.SingletonMono<DataManager>.I.saveData == null);
    }
}
internal sealed class CasinoRewardRoutine {
    internal CasinoRewardType type;
    internal int amount;
    internal CasinoMenu casinoMenu;
    internal object current;
    internal bool disposed;
    internal int state;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
}
internal sealed class CasinoRewardCallback {
    internal CasinoRewardType type;
    internal int amount;
    internal CasinoRewardRoutine routine;
    /// <summary>
    /// Pays the base amount through routine.casinoMenu. The type and amount used are this
    /// callback's own fields, not the routine's.
    /// </summary>
    internal void GiveReward() {
        routine.casinoMenu.GetCasinoReward(type, amount);
    }
    /// <summary>
    /// The reward is granted only through OnAdWatched, after the video ends. GiveReward is the path
    /// without an ad, and it pays the base amount.
    /// </summary>
    internal void ShowAdForReward() {
        AFramework.SingletonMono<AdsManager>.I.ShowVideo(OnAdWatched);
    }
    internal void OnAdWatched(AdsManager.AdsVideoEndError error) {
        // The multiplier stays 1 unless the video ended with no error, so a failed or skipped ad
        // still pays the base amount.
        int multiplier = 1;
        if (error == AdsManager.AdsVideoEndError.None) {
            // The ad view is recorded under this tag before the reward is granted.
            AFramework.Singleton<GameDataManager>.I.WatchAds("CASINO_REWARD");
            // A watched ad doubles the payout. For amount 50, GiveReward grants 50 and this path
            // grants 100.
            multiplier = 2;
        }
        // ViewRewaredAds runs whether or not the video finished, and it runs before the reward is
        // granted.
        AFramework.SingletonMono<DataManager>.I.ViewRewaredAds();
        routine.casinoMenu.GetCasinoReward(type, amount * multiplier);
    }
}
internal sealed class FighterPriceFilter {
    internal ConfigFighterRecord leftFighter;
    internal ConfigFighterRecord rightFighter;
    /// <summary>
    /// leftFighter must be set before this filter is used. Only the price type is compared, not the
    /// amount.
    /// </summary>
    internal bool MatchesLeftPriceType(CurrencyType priceType) {
        return priceType == leftFighter.price_type;
    }
    /// <summary>
    /// This uses the same rule as the left filter, but against rightFighter, which must be set
    /// first.
    /// </summary>
    internal bool MatchesRightPriceType(CurrencyType priceType) {
        return priceType == rightFighter.price_type;
    }
}
internal sealed class CharacterUnlockRoutine {
    internal string fighterName;
    internal int amount;
    internal FighterCollectionElement collectionElement;
    /// <summary>
    /// When no video is available, the method does nothing. When a video is shown, the ad view is
    /// recorded only if it ends with no error.
    /// </summary>
    internal void UnlockFighterWithAd() {
        if (AFramework.SingletonMono<AdsManager>.I.IsVideoAvaiable()) {
            AFramework.SingletonMono<AdsManager>.I.ShowVideo(error => {
                if (error == AdsManager.AdsVideoEndError.None) {
                    AFramework.Singleton<GameDataManager>.I.WatchAds("UNLOCK_CHARACTER");
                }
            });
        }
    }
}
internal sealed class FreeSpinTimerRoutine {
    internal double remainingSeconds;
    internal MainMenu mainMenu;
    internal object current;
    internal bool disposed;
    internal int state;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose() {
        disposed = true;
        // This uses the same finish marker as the other routines: state -1 with disposed set.
        state = -1;
    }
    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset() {
        throw new System.NotSupportedException();
    }
}
