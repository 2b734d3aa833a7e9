using AFramework;

public partial class CasinoMenu {
  /// <summary>
  /// Picks the wheel's fighter, the first of sCharacterList still locked (-1 when all are
  /// unlocked), and builds the eight wheel entries in slot order when the table is missing or no
  /// longer matches that fighter. The chances add up to sTotalChance.
  /// </summary>
  void InitConfigCasinoReward() {
    mHeroReward = -1;
    for (int i = 0; i < sCharacterList.Length; i++) {
      int index = ConfigDataManager.configFighter.records.FindIndex(
          x => x.name == sCharacterList[i]);
      if (index >= 0 &&
          !SingletonMono<DataManager>.I.IsUnlockCharacter(sCharacterList[i])) {
        mHeroReward = index;
        break;
      }
    }

    if (sConfigReward != null &&
        System.Array.Exists(sConfigReward, x => x.Type == CasinoRewardType.FIGHTER) ==
            (mHeroReward != -1)) {
      return;
    }

    sConfigReward = new RewardEntry[] {
        new RewardEntry(CasinoRewardType.ZENIE, 50, 30000),
        new RewardEntry(CasinoRewardType.DIAMOND, 1, 20000),
        new RewardEntry(CasinoRewardType.ZENIE, 100, 20000),
        new RewardEntry(CasinoRewardType.DIAMOND, 3, 10000),
        new RewardEntry(CasinoRewardType.ZENIE, 200, 10000),
        new RewardEntry(CasinoRewardType.DIAMOND, 5, 5000),
        new RewardEntry(CasinoRewardType.ZENIE, 500, 4000),
        // The last slot is the fighter while one is left to win, else a diamond prize.
        mHeroReward != -1
            ? new RewardEntry(CasinoRewardType.FIGHTER, 1, 1000)
            : new RewardEntry(CasinoRewardType.DIAMOND, 10, 1000)};
  }
}
