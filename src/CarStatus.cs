using UnityEngine;

public class CarStatus : MonoBehaviour {

	public int score = 100;

	/// <summary>
	/// Scores the car as destroyed.
	/// </summary>
	public void ApplyScore() {
		GameManager.instance.DestroyCar(score);
	}
}
