/// <summary>
/// Identifies a fighter state; NullStateID is the empty state held before the fight starts.
/// </summary>
public enum StateID
{
    NullStateID,
    IdleStateID,
    MoveStateID,
    AtkComboStateID,
    DashStateID,
    BlockStateID,
    CounterStateID,
    ChargeEnergyStateID,
    NormalMoveStateID,
    SuperMoveStateID,
    UltimateMoveStateID,
    HitNormalStateID,
    HitHardStateID,
}
