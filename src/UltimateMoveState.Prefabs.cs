/// <summary>
/// The pooling half of UltimateMoveState.
/// </summary>
public partial class UltimateMoveState
{
    /// <summary>
    /// Registers every prepare and aura effect prefab, plus the projectile, with the fighter's
    /// effectSpam, so they are ready before the move spawns them.
    /// </summary>
    private void AddPrefabs()
    {
        int length = stateData.prepareFx.Length;
        for (int i = 0; i < length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }

        length = stateData.auraFx.Length;
        for (int i = 0; i < length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        }

        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }
}
