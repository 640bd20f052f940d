/*
 * Plays three sound effects through one AudioSource that sits on a GameObject kept across scenes.
 * Instance creates that object the first time it is asked for. Awake reads the mute state from
 * Preferences. Setting Muted mutes the source, writes the flipped value back and saves it. Each
 * Play call loads its clip from Resources by path and replaces whatever the source was playing.
 */
using UnityEngine;

/// <summary>
/// Plays the sound effects.
/// </summary>
public class SoundFxManager : MonoBehaviour
{
	#region Constants
	private const string BOTAO = "Sounds/Botao";
	private const string VITORIA = "Sounds/Vitoria";
	private const string DERROTA = "Sounds/Derrota";
	#endregion

	#region Attributes
	private static SoundFxManager sInstance;
	private AudioSource mSource;
	private bool mMuted;
	#endregion

	#region Properties
	public static SoundFxManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				// AddComponent runs Awake before the getter returns, so mSource already exists
				// when Muted or Play is first used.
				sInstance = new GameObject("SoundFxManager").AddComponent<SoundFxManager>();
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
			// The preference has the opposite sense: SoundActivate true means the sound is on.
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
		this.mMuted = !Preferences.GetInstance().SoundActivate;
		this.mSource.mute = this.mMuted;
	}

	private void Play(string clipName)
	{
		this.mSource.clip = Resources.Load(clipName) as AudioClip;
		this.mSource.Play();
	}
	#endregion

	#region Methods - Public
	public void PlayBotao()
	{
		this.Play(BOTAO);
	}

	public void PlayVitoria()
	{
		this.Play(VITORIA);
	}

	public void PlayDerrota()
	{
		this.Play(DERROTA);
	}
	#endregion
}
