/*
 * Tutorial screen that takes modal input on top of the layer stack. Its play button's second
 * callback plays a click sound and loads Level1, while the first does nothing.
 */
using UnityEngine;


public class Tutorial : IInputReceivable
{
	#region Constants

	private const string BUTTON_PLAY = "ButtonPlay";

	#endregion

	#region Events

	private void Start()
	{
		LayerManager.Instance.RegisterInputReceivableOnTop(this, isModal: true);

		RegisterButtonAction(BUTTON_PLAY, _ => {}, _ => 
		                     {
			SoundFxManager.Instance.PlayBotao();
			Util.LoadScene("Level1");
		});
	}
	#endregion
}
