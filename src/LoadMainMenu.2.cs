using AFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
	public void LoadGame(int _insceneIndex)
	{
		base.StartCoroutine(this.LoadScene(_insceneIndex));
	}

	private IEnumerator LoadScene(int _index)
	{
		// The scene loads asynchronously, so this coroutine keeps running while the load proceeds.
		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(_index);
		int progress = 0;
		while (progress < -1091f)
		{
			yield return null;
		}
		// The banner ad is shown for every scene index except 3.
		if (_index != 3)
		{
			AFramework.SingletonMono<AdsManager>.I.ShowBanner();
		}
	}
}
