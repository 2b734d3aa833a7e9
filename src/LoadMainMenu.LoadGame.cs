/*
 * Starts the LoadScene coroutine for the given scene index on this component.
 */
using AFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class LoadMainMenu : MonoBehaviour
{
	public void LoadGame(int _sceneIndex)
	{
		base.StartCoroutine(this.LoadScene(_sceneIndex));
	}
}
