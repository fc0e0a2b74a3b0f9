using UnityEngine;

/// <summary>
/// Plays the game's sounds and its music at the volumes kept in PlayerPrefs. The first one is kept
/// from scene to scene; a later scene's copy removes itself.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	/// <summary>
	/// The time given to the sound to fade out when the level pauses; the end screen waits for it.
	/// </summary>
	public float pauseFadeTime = 0.5f;
	/// <summary>
	/// One clip per Sound, in the enum's order.
	/// </summary>
	public AudioClip[] sounds;
	public AudioClip music;

	private AudioSource soundSource;
	private AudioSource musicSource;

	private void Awake()
	{
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		soundSource = gameObject.AddComponent<AudioSource>();
		soundSource.volume = PlayerPrefs.GetFloat(VolumeKey(PrefNames.Sound), 1f);
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.volume = PlayerPrefs.GetFloat(VolumeKey(PrefNames.Music), 1f);
		musicSource.clip = music;
		musicSource.loop = true;
		musicSource.Play();
	}

	/// <summary>
	/// Sets the volume of the sounds (Sound) or of the music (Music) and keeps it.
	/// </summary>
	public void ChangeVolume(PrefNames pref, float volume)
	{
		AudioSource source = pref == PrefNames.Music ? musicSource : soundSource;
		source.volume = volume;
		PlayerPrefs.SetFloat(VolumeKey(pref), source.volume);
	}

	public void Play(Sound sound)
	{
		if (sounds != null && (int)sound < sounds.Length) {
			soundSource.PlayOneShot(sounds[(int)sound]);
		}
	}

	private static string VolumeKey(PrefNames pref)
	{
		return pref + "Volume";
	}
}
