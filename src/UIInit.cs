using UnityEngine;
using System.Collections;

public class UIInit : MonoBehaviour {

	public GameObject HurtFlash;

	/// <summary>
	/// Shows the hurt flash for half a second.
	/// </summary>
	public void GetHurt() {
		StartCoroutine(ShowHurt());
	}

	IEnumerator ShowHurt() {
		HurtFlash.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		HurtFlash.SetActive(false);
	}
}
