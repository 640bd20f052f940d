/*
 * Two-button popup. Awake caches the three tk2d text meshes, so Activate must run after it.
 * Activate sets and commits the texts. It then registers each button to remove the top layer
 * before invoking that button's action. A null action throws when its button fires.
 */
using System;
using UnityEngine;

public class PopUp2BtnBehaviour : IInputReceivable
{
	#region Public fields
	public GameObject Button1RootObj;
	public GameObject Button1TextObj;
	public GameObject Button2RootObj;
	public GameObject Button2TextObj;
	public GameObject DescriptionTextObj;
	#endregion
	#region Fields
	private tk2dTextMesh mButton1Text;
	private tk2dTextMesh mButton2Text;
	private tk2dTextMesh mDescriptionText;
	private float mSecondsForButtonToAppear;
	#endregion
	#region Methods - public
	#region Methods - private
	private void Awake()
	{
		this.mButton1Text = this.Button1TextObj.GetComponent<tk2dTextMesh>();
		this.mButton2Text = this.Button2TextObj.GetComponent<tk2dTextMesh>();
		this.mDescriptionText = this.DescriptionTextObj.GetComponent<tk2dTextMesh>();
	}
	public void Activate(string descriptionText, string button1Text, Action button1Action, string button2Text, Action button2Action)
	{
		//Ajusta os textos
		this.mButton1Text.text = button1Text;
		this.mButton1Text.Commit();
		this.mButton2Text.text = button2Text;
		this.mButton2Text.Commit();
		this.mDescriptionText.text = descriptionText;
		this.mDescriptionText.Commit();

		//Registra as ações dos botões
		this.RegisterButtonAction(this.Button1RootObj.name, delegate(GameObject gameobject) {}, delegate(GameObject gameobject) 
		{
			// The layer is removed before the callback runs, so a layer the callback opens is not
			// the one removed here.
			LayerManager.Instance.RemoveTopLayer();
			button1Action();
		});
		this.RegisterButtonAction(this.Button2RootObj.name, delegate(GameObject gameobject) {}, delegate(GameObject gameobject)
		{
			LayerManager.Instance.RemoveTopLayer();
			button2Action();
		});
	}
	#endregion
	#endregion
}
