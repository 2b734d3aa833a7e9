/*
 * Declares the abstract state base, which holds a StateID and offers empty virtual hooks to load,
 * enter, run, check, reload and leave a state. NullState is a state that only sets NullStateID.
 */
using Spine;
using UnityEngine;

/// <summary>
/// BASIC CLASS OF ALL STATES.
/// </summary>
public abstract class BasicState
{
    protected StateID _stateID; //// id của states

    public StateID ID
    {
        get
        {
            return this._stateID;
        }
    }

    public virtual void LoadData()
    {
    }

    public virtual void CheckNextState()
    {
    }

    public virtual void ReloadState(ReloadStateParam reloadData = null)
    {
    }

    public virtual void ExcuseState()
    {
    }

    public virtual void EnterState()
    {
    }

    public virtual void ExitState()
    {
    }

    /// <summary>
    /// Any state may be entered unless a subclass overrides this.
    /// </summary>
    public virtual bool CanEnterState()
    {
        return true;
    }
}

public class NullState : BasicState
{
    public NullState() : base()
    {
        this._stateID = StateID.NullStateID;
    }
}
