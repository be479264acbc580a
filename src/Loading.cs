/*
 * Loading screen: shows one random tip message and loads scene 3 in the background, holding
 * activation until its progress bar counts to 100%.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public Transform slider;
	public Transform percetage;
	public GameObject[] Messages;

	// Use this for initialization
	void Start () {
		int randomNum = Random.Range(0, Messages.Length);
		for (int i = 0; i < Messages.Length; i++)
			Messages[i].SetActive(i == randomNum);
		
		LoadGame();
	}

	public void LoadGame()
	{
		StartCoroutine(StartLoading(3));//3.开始加载下一关
	}
	IEnumerator StartLoading(int scene)
	{
		int displayProgress=0;
		int toProgress=0;
		AsyncOperation op = Application.LoadLevelAsync(scene);
		// Activation waits until the bar finishes, even if loading completes sooner.
		op.allowSceneActivation = false;
		toProgress = 100;
		// The bar steps one percent per frame for 100 frames, without reading op.progress.
		while(displayProgress<toProgress){
			++displayProgress;
			SetLoadingPercentage(displayProgress);
			yield return new WaitForEndOfFrame();
		}
		op.allowSceneActivation = true;
	}
	void SetLoadingPercentage(int progress)
	{
		slider.GetComponent<UISlider>().value = progress / 100.0f;
		percetage.GetComponent<UILabel>().text = progress + "%";
	}
}
