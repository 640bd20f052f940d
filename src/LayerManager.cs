using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks the screens of a scene and hands each touch down the stack of input receivers. It lives
/// in its scene, so the layers end with it.
/// </summary>
public class LayerManager : MonoBehaviour
{
	public enum Layers
	{
		PopUp,
		PopUp2Btn,
		PreLoadingBlackAlpha,
		TutorialPopup,
		BuyCompleteTrajectory,
		CampaignAdvertisement
	}

	private class Receiver
	{
		public IInputReceivable InputReceivable;
		public bool IsModal;
	}

	#region Constants
	private const string LAYERS_PATH = "Layers/";
	#endregion

	#region Attributes
	private static LayerManager sInstance;
	private List<GameObject> mLayers = new List<GameObject>();
	private List<Receiver> mReceivers = new List<Receiver>();
	#endregion

	#region Properties
	public static LayerManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new GameObject("LayerManager").AddComponent<LayerManager>();
			}
			return sInstance;
		}
	}
	#endregion

	#region Methods - Private
	private void Awake()
	{
		this.gameObject.AddComponent<InputManager>();
	}
	#endregion

	#region Methods - Public
	public GameObject AddLayerOnTop(Layers layer, bool addOverlayOn)
	{
		return this.AddLayerOnTop((GameObject)Resources.Load(LAYERS_PATH + layer), addOverlayOn);
	}

	/// <summary>
	/// A layer added with its overlay on is modal: no touch reaches the layers below it.
	/// </summary>
	public GameObject AddLayerOnTop(GameObject prefab, bool addOverlayOn)
	{
		GameObject layer = (GameObject)Object.Instantiate(prefab);
		this.mLayers.Add(layer);
		IInputReceivable inputReceivable = layer.GetComponent<IInputReceivable>();
		if (inputReceivable != null)
		{
			this.RegisterInputReceivableOnTop(inputReceivable, addOverlayOn);
		}
		return layer;
	}

	public void RemoveTopLayer()
	{
		if (this.mLayers.Count > 0)
		{
			this.RemoveLayer(this.mLayers[this.mLayers.Count - 1]);
		}
	}

	public void RemoveLayer(GameObject layer)
	{
		this.mLayers.Remove(layer);
		this.mReceivers.RemoveAll(receiver => receiver.InputReceivable.gameObject == layer);
		Object.Destroy(layer);
	}

	public void RegisterInputReceivableOnTop(IInputReceivable inputReceivable, bool isModal)
	{
		this.UnregisterInputReceivable(inputReceivable);
		this.mReceivers.Add(new Receiver { InputReceivable = inputReceivable, IsModal = isModal });
	}

	public void UnregisterInputReceivable(IInputReceivable inputReceivable)
	{
		this.mReceivers.RemoveAll(receiver => receiver.InputReceivable == inputReceivable);
	}

	/// <summary>
	/// The top receiver gets the touch first; it goes down while none takes it, and no further
	/// than a modal receiver.
	/// </summary>
	public void HandleTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase)
	{
		Receiver[] receivers = this.mReceivers.ToArray();
		for (int i = receivers.Length - 1; i >= 0; i--)
		{
			if (receivers[i].InputReceivable.OnTouch(screenPosition, touchPhase) || receivers[i].IsModal)
			{
				return;
			}
		}
	}
	#endregion
}
