/*
 * A music player that survives scene loads: the first instance becomes the static Instance, later
 * ones destroy themselves, and Play loads a clip from Resources/Audio by name.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	
	private static AudioManager instance = null;
	public static AudioManager Instance {
		get {
			return instance;
		}
	}
	
	private AudioSource audioMgr;
	private AudioClip ac;
	
	private string curMusicName = string.Empty;
	
	void Awake () {
		if (instance != null && instance != this) {   
			Destroy(this.gameObject);   
		}  
		else
		{
			instance = this; 
			audioMgr = GetComponent<AudioSource>();
		}  
		
		DontDestroyOnLoad(this.gameObject);
	}

	public void Play(string fileName){
		// A repeated name keeps the current track playing; Stop clears the name so the next Play
		// restarts it.
		if (!fileName.Equals (curMusicName)) {
			ac = Resources.Load("Audio/" + fileName) as AudioClip;

			audioMgr.clip = ac;
			audioMgr.Play ();
			curMusicName = fileName;
		}
	}
	
	public void Stop(){
		audioMgr.Stop ();
		curMusicName = string.Empty;
	}
}
