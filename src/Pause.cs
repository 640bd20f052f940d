/*
 * Pause menu wiring. The HUD button loads the "Menu" scene. The play button unpauses through the
 * GameManager service and pops the top layer. The sound button flips mute on both the music and
 * effects managers. Each registration passes an empty first delegate and puts the action in the
 * second.
 */
using UnityEngine;

public class Pause : IInputReceivable
{
	#region Attributes
	private const string BUTTON_HUD = "ButtonHud";
	private const string BUTTON_PLAY = "ButtonPlay";
	private const string BUTTON_SOUND = "ButtonSound";
	#endregion

	#region Methods
	private void Start()
	{
		this.RegisterButtonAction(Pause.BUTTON_HUD, delegate(GameObject gameobject) {}, delegate(GameObject gameobject)
		{
			Util.LoadScene("Menu");
		});
		this.RegisterButtonAction(Pause.BUTTON_PLAY, delegate(GameObject gameobject) {}, delegate(GameObject gameobject)
		{
			ServiceManager.Instance.Get<GameManager>().Pause(false);
			LayerManager.Instance.RemoveTopLayer();
		});
		this.RegisterButtonAction(Pause.BUTTON_SOUND, delegate(GameObject gameobject) {}, delegate(GameObject gameobject)
		{
			SoundManager.Instance.Muted = !SoundManager.Instance.Muted;
			// Each manager is flipped independently, so they stay in whatever relation they had
			// before.
			SoundFxManager.Instance.Muted = !SoundFxManager.Instance.Muted;
		});
	}
	#endregion
}
