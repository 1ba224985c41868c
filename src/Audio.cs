/*
 * Keeps one persistent audio object, reachable statically through audioIns, with a one-shot source
 * for sounds and a looping source for music. The music and sound switches start from PlayerPrefs
 * and gate playback.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
	public static Audio audioIns;

	public AudioClip category;
	public AudioClip unequip;
	public AudioClip doorExplode;
	public AudioClip titleScreenIntro;
	public AudioClip toChapterSelect;
	public AudioClip selectStage;
	public AudioClip win;

	AudioSource sound;
	AudioSource music;

	static bool musicEnabled = true;
	static bool soundEnabled = true;

	void Awake()
	{
		audioIns = this;
		DontDestroyOnLoad(gameObject);
		sound = gameObject.AddComponent<AudioSource>();
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		musicEnabled = PlayerPrefs.GetInt("music", 1) == 1;
		soundEnabled = PlayerPrefs.GetInt("sound", 1) == 1;
	}

	public static void Play(AudioClip clip)
	{
		if(!soundEnabled || !clip) return;
		audioIns.sound.PlayOneShot(clip);
	}

	public static void PlayMusic(AudioClip clip)
	{
		// The clip is stored even while music is off, so setting musicOn back to true starts it.
		audioIns.music.clip = clip;
		if(musicEnabled && clip)
		{
			audioIns.music.Play();
		}
	}

	public static bool musicOn
	{
		get { return musicEnabled; }
		set
		{
			musicEnabled = value;
			AudioSource m = audioIns.music;
			if(!value)
			{
				m.Stop();
			}
			else if(m.clip && !m.isPlaying)
			{
				m.Play();
			}
		}
	}

	public static bool soundOn
	{
		get { return soundEnabled; }
		// This only gates later Play calls; sounds already playing keep going.
		set { soundEnabled = value; }
	}
}
