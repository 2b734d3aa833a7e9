/*
 * Holds enumerator-style state: Current returns the stored object, Dispose marks it finished with
 * state -1, and Reset is not supported; two static checks read the UI.
 */
using System;
using AFramework;
using AFramework.UI;

internal sealed class UiWaitCondition
{
    internal InGameManager inGameManager;
    internal object current;
    internal bool disposed;
    internal int state;

    private static bool IsNotFailedGenerateDialog()
    {
        return DialogManager.I.GetCurrentDialog() != DialogIndex.DIALOG_FALIEDGENERATE_AI;
    }

    public object Current
    {
        get
        {
            return current;
        }
    }

    public void Dispose()
    {
        disposed = true;
        state = -1;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }

    private static bool IsEmptyMenuOnTop()
    {
        // Matches by name prefix, so any menu whose name starts with "EmptyMenu" counts.
        return CanvasManager.GetTopMenu(eUILayer.Menu).name.StartsWith("EmptyMenu");
    }
}
