// Stand-in for the sniper kit's bullet classes: the bullet, and the base of what a bullet hits.
using UnityEngine;

public class AS_Bullet : MonoBehaviour {
}

public class AS_BulletHiter : MonoBehaviour {
	public AudioClip HitSound;
	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet) { }
	/// <summary>Plays the hit sound at the point.</summary>
	public void AddAudio(Vector3 point) { AudioSource.Sound(HitSound); }
}
