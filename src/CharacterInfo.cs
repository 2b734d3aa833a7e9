using UnityEngine;

/// <summary>
/// One power level of a fighter, loaded from Resources/CharacterInfo by the names in the fighter's
/// level_data. Transforming moves the fighter on to its next level.
/// </summary>
public class CharacterInfo : ScriptableObject
{
    public string fighterName;
    public string animatorController;   // skin of the fighter's skeleton at this level
    public string ultimateCustom;       // "S1", "S2", "S3", or anything else for the default ultimate

    public int maxHP;
    public float maxKI;
    public int def;
    public Vector2 moveSpd;
    public Color kiColor;

    public string[] comboAttackList;    // animation names of the four combo hits, empty for the default
    public HitData[] hitDataList;
    public SoundData[] soundData;

    public AtkStateData[] atkData;
    public DashStateData dashStateData;
    public CounterStateData counterStateData;
    public ChargeEnergyData chargeEnergyData;
    public NormalMoveData normalMoveData;
    public SuperMoveData superMoveData;
    public UltimateMoveData ultimateMoveData;
    public UltimateMoveS1Data ultimateMoveS1Data;
    public UltimateMoveS2Data ultimateMoveS2Data;
    public UltimateMoveS3Data ultimateMoveS3Data;
}
