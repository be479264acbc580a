/*
 * Level-select screen: Start unlocks the buttons for levels 2 to 20 whose PlayerPrefs "LevelN"
 * flag is 1, with levels 2–10 on Page1 and 11–20 on Page2. The Next and Previous arrows slide the
 * two pages 1280 units with tweens, and each arrow comes back when the incoming page lands.
 * GoLevel saves the chosen level as CurLevel and loads scene 2.
 */
using UnityEngine;

public class LevelUnLocker : MonoBehaviour {

	public GameObject NextPage;
	public GameObject PreviousPage;
	public GameObject Page1;
	public GameObject Page2;

	void Start() {
		AudioManager.Instance.Play("MianBgm");
		// Level 1 isn't in the loop and keeps its scene setup.
		for (int i = 2; i <= 20; i++) 
		{
			if (i < 11) 
			{
				GameObject.Find("UI Root/Page1/Level" + i + "/Num").SetActive(true);
				if (PlayerPrefs.GetInt("Level" + i, 0) == 1)
				{
					// Enabling the collider lets NGUI deliver clicks to the button.
					GameObject.Find("UI Root/Page1/Level" + i).GetComponent<BoxCollider>().enabled = true;
					GameObject.Find("UI Root/Page1/Level" + i + "/Lock").SetActive(false);
					
				}
				else 
				{
					GameObject.Find("UI Root/Page1/Level" + i).GetComponent<BoxCollider>().enabled = false;
					GameObject.Find("UI Root/Page1/Level" + i + "/Lock").SetActive(true);
				}
			}
			else 
			{
				GameObject.Find("UI Root/Page2/Level" + i + "/Num").SetActive(true);
				if (PlayerPrefs.GetInt("Level" + i, 0) == 1)
				{
					GameObject.Find("UI Root/Page2/Level" + i).GetComponent<BoxCollider>().enabled = true;
					GameObject.Find("UI Root/Page2/Level" + i + "/Lock").SetActive(false);
				}
				else 
				{
					GameObject.Find("UI Root/Page2/Level" + i).GetComponent<BoxCollider>().enabled = false;
					GameObject.Find("UI Root/Page2/Level" + i + "/Lock").SetActive(true);
				}
			}
		}
		PreviousPage.SetActive(false);
	}

	public void ClickNext() {
		// Drops the handler added by ClickPrevious, so Page1 sliding out doesn't fire OnFinished
		// and show Next too early.
		EventDelegate.Remove(Page1.GetComponent<TweenPosition>().onFinished, OnFinished);
		// Hidden during the slide; OnFinished brings back the opposite arrow.
		NextPage.SetActive(false);

		TweenPosition tp1 = Page1.GetComponent<TweenPosition>();
		tp1.from = new Vector3(-8, 0, 0);
		tp1.to = new Vector3(-1280, 0, 0);
		tp1.delay = 0;
		tp1.enabled = true;
		tp1.ResetToBeginning();

		TweenPosition tp2 = Page2.GetComponent<TweenPosition>();
		tp2.from = new Vector3(1280, 0, 0);
		tp2.to = new Vector3(-8, 0, 0);
		// Page2 starts half a second after Page1 begins leaving.
		tp2.delay = 0.5f;
		tp2.enabled = true;
		EventDelegate.Add(tp2.onFinished, OnFinished);
		tp2.ResetToBeginning();
	}

	public void ClickPrevious() {
		EventDelegate.Remove(Page2.GetComponent<TweenPosition>().onFinished, OnFinished);
		PreviousPage.SetActive(false);
		
		TweenPosition tp2 = Page2.GetComponent<TweenPosition>();
		tp2.from = new Vector3(-8, 0, 0);
		tp2.to = new Vector3(1280, 0, 0);
		tp2.delay = 0;
		tp2.enabled = true;
		tp2.ResetToBeginning();
		
		TweenPosition tp1 = Page1.GetComponent<TweenPosition>();
		tp1.from = new Vector3(-1280, 0, 0);
		tp1.to = new Vector3(-8, 0, 0);
		tp1.delay = 0.5f;
		tp1.enabled = true;
		EventDelegate.Add(tp1.onFinished, OnFinished);
		tp1.ResetToBeginning();
	}

	void OnFinished() {
		// UITweener.current is the tween that just finished: Page1 landing means page one is back,
		// so Next returns; otherwise Page2 landed and Previous returns.
		if (UITweener.current.name == "Page1")
			NextPage.SetActive(true);
		else 
			PreviousPage.SetActive(true);
	}

	public void GoLevel(GameObject levelNum) {
		Debug.Log(int.Parse(levelNum.GetComponent<UILabel>().text));
		// The label holds the one-based level number, which GameManager.Awake turns into an index.
		PlayerPrefs.SetInt("CurLevel", int.Parse(levelNum.GetComponent<UILabel>().text));
		
		Application.LoadLevel(2);
	}

	public void BackMain() {
		Application.LoadLevel(0);
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
		{
			Application.LoadLevel(0);
		}
	}

}
