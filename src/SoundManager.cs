using UnityEngine;

/// <summary>
/// Plays the music, looping across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	#region Constants
	private const string MENU_MUSIC = "Sounds/MenuMusic";
	private const string GAME_MUSIC = "Sounds/GameMusic";
	#endregion

	#region Attributes
	private static SoundManager sInstance;
	private AudioSource mSource;
	private bool mMuted;
	#endregion

	#region Properties
	public static SoundManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new GameObject("SoundManager").AddComponent<SoundManager>();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Starts from the saved preference and saves it when set.
	/// </summary>
	public bool Muted
	{
		get { return this.mMuted; }
		set
		{
			this.mMuted = value;
			this.mSource.mute = value;
			Preferences.GetInstance().SoundActivate = !value;
			Preferences.Save();
		}
	}
	#endregion

	#region Methods - Private
	private void Awake()
	{
		DontDestroyOnLoad(this);
		this.mSource = this.gameObject.AddComponent<AudioSource>();
		this.mSource.loop = true;
		this.mMuted = !Preferences.GetInstance().SoundActivate;
		this.mSource.mute = this.mMuted;
	}

	/// <summary>
	/// Music that is already playing goes on without restarting.
	/// </summary>
	private void Play(string clipName)
	{
		AudioClip clip = Resources.Load(clipName) as AudioClip;
		if (this.mSource.clip != clip || !this.mSource.isPlaying)
		{
			this.mSource.clip = clip;
			this.mSource.Play();
		}
	}
	#endregion

	#region Methods - Public
	public void PlayMenuMusic()
	{
		this.Play(MENU_MUSIC);
	}

	public void PlayGameMusic()
	{
		this.Play(GAME_MUSIC);
	}
	#endregion
}
