/*
 * Popup with one button that appears after a delay. Awake hides the button. Activate sets and
 * commits the texts, resets the timer and, only for non-empty button text, arms the reveal and
 * registers the press. Update then counts scaled time until the delay is reached. With empty
 * button text, the button stays hidden.
 */
using System;
using UnityEngine;

public class PopUpBehaviour : IInputReceivable
{
	#region Public fields
	public GameObject ButtonRootObj;
	public GameObject ButtonTextObj;
	public GameObject DescriptionTextObj;
	#endregion
	#region Fields
	private tk2dTextMesh mButtonText;
	private tk2dTextMesh mDescriptionText;
	private float mSecondsForButtonToAppear;
	private float mElapsed;
	private bool mMustActivateButton;
	#endregion

	#region Methods - public
	#region Methods - private
	private void Awake()
	{
		this.mButtonText = this.ButtonTextObj.GetComponent<tk2dTextMesh>();		
		this.mDescriptionText = this.DescriptionTextObj.GetComponent<tk2dTextMesh>();

		// The button starts hidden; only Update reveals it.
		this.ButtonRootObj.SetActiveRecursively(false);
	}
	public void Activate(string descriptionText, string buttonText, float secondsForButtonToAppear = 0, Action buttonAction = null)
	{
		this.mButtonText.text = buttonText;
		this.mButtonText.Commit();
		this.mDescriptionText.text = descriptionText;
		this.mDescriptionText.Commit();
		this.mElapsed = 0;
		this.mSecondsForButtonToAppear = secondsForButtonToAppear;

		if (!buttonText.Equals(String.Empty))
		{
			this.mMustActivateButton = true;

			// buttonAction is optional; the press always removes the top layer and calls the
			// action only if one was given.
			this.RegisterButtonAction(this.ButtonRootObj.name, delegate(GameObject gameobject) {}, delegate(GameObject gameobject) 
			{
				LayerManager.Instance.RemoveTopLayer();
				if (buttonAction != null)
				{
					buttonAction();
				}
			});
		}
	}
	private void Update()
	{
		if (this.mMustActivateButton)
		{
			this.mElapsed += Time.deltaTime;
			// Example: a delay of 1.5 s at 60 frames per second reveals the button after about 90
			// frames. A delay of 0 reveals it on the next Update. Because Time.deltaTime is
			// scaled, the reveal stops while the game is paused.
			if (this.mElapsed >= this.mSecondsForButtonToAppear)
			{
				this.ButtonRootObj.SetActiveRecursively(true);
				this.mMustActivateButton = false;
			}
		}
	}
	#endregion
	#endregion
}
