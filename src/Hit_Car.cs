/*
 * Bullet hits score the car, play impact audio and remove the car 0.1 seconds later.
 */
using UnityEngine;

public class Hit_Car : AS_BulletHiter {
	public override void OnHit(RaycastHit hit,AS_Bullet bullet) {
		transform.GetComponent<CarStatus>().ApplyScore();
		AddAudio (hit.point);
		base.OnHit(hit,bullet);
		Destroy (gameObject, 0.1f);
	}
}
