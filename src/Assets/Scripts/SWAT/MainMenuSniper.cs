/*
 * Drives a menu-scene sniper: Update starts a randomly chosen standing or kneeling attack every
 * ShootTime seconds, while the public Bolt and ShowShootParticle play the bolt action with a shell
 * ejection, and the muzzle effect with its shot sound.
 */
using UnityEngine;
namespace Assets.Scripts.SWAT
{
	public class MainMenuSniper : MonoBehaviour
	{
		public Transform ShootParticle;
		public Transform ShootParticlePosition;
		private string IdleAnimtationStr = "Idle";
		private string BoltAnimtationStr = "Add";
		private string StandAttackAnimtationStr = "Attack01";
		private string KneelAttackAnimtationStr = "Attack02";
		private Animation mAnimation;
		[Range(5f, 1000f)]
		public float ShootTime = 10;
		/// <summary>
		/// Starts at 0, so the first attack fires once more than ShootTime seconds have passed
		/// since the level loaded.
		/// </summary>
		private float LastShootTime;
		private AudioSource mAudioSource;
		public AudioClip ShootAudioClip;
		public AudioClip BoltAudioClip;	
		public GameObject Shell;
		public Transform ShellSpawn;
		void Awake()
		{
			mAnimation = GetComponent<Animation>();
			mAudioSource = GetComponent<AudioSource>();
			LastShootTime = 0;
		}

		public void Bolt()
		{
			mAudioSource.PlayOneShot(BoltAudioClip);
			mAnimation.Play(BoltAnimtationStr);
			// Queued, so Idle fades in only after the bolt animation ends.
			mAnimation.CrossFadeQueued(IdleAnimtationStr,1f);
			if (Shell && ShellSpawn)
			{
				GameObject clone = (GameObject)Instantiate(Shell,ShellSpawn.position,ShellSpawn.rotation);
				clone.GetComponent<Rigidbody>().AddForce(ShellSpawn.transform.right * 2);
				clone.GetComponent<Rigidbody>().AddTorque(Random.rotation.eulerAngles * 10f);
				Destroy(clone,5);
			}
		}
		void Update()
		{
			if ( Time.timeSinceLevelLoad - LastShootTime > ShootTime)
			{
				LastShootTime = Time.timeSinceLevelLoad;
				Shoot();
			}
		}

		private void Shoot()
		{
			// Random.Range with ints excludes the upper bound, so it returns 0 or 1, an even pick
			// between the two attacks.
			mAnimation.CrossFade(Random.Range(0,2) == 0 ? StandAttackAnimtationStr:KneelAttackAnimtationStr,0.2f);
		}

		public void ShowShootParticle()
		{
			Transform tempTransform;
			tempTransform = Instantiate(ShootParticle, ShootParticlePosition.position,ShootParticlePosition.rotation) as Transform;
			// Parenting to the muzzle point and zeroing the local position keeps the effect
			// attached as the model moves.
			tempTransform.parent = ShootParticlePosition;
			tempTransform.transform.localPosition = Vector3.zero;
			
			mAudioSource.PlayOneShot(ShootAudioClip);
		}

		public void HideShootParticle()
		{
		}
	}
}
