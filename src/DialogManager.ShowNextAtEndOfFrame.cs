/*
 * Waits until the frame's rendering ends, then starts the walk-in coroutine by name.
 */
using System.Collections;
using UnityEngine;

public partial class DialogManager
{
	private IEnumerator ShowNextAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		this.StartCoroutine("ExecuteWalkIn");
	}
}
