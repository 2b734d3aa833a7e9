/*
 * InvokeSuccess ignores its string argument and runs onSuccess, throwing if onSuccess is null.
 */
using System;

internal sealed class SuccessCallback
{
    internal Action onSuccess;

    internal void InvokeSuccess(string str)
    {
        onSuccess.Invoke();
    }
}
