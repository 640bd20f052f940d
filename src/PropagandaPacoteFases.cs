/*
 * Advert popup for a level pack. Setting CampaignToAdvertise picks the in-app product id and shows
 * the price ticket when the network is reachable outside the editor. Awake subscribes to campaign
 * unlocks and wires the no and buy buttons. OnDestroy removes the subscription. The buy button
 * uses the id from the last set, so the campaign must be set before it is pressed.
 */
using System;
using UnityEngine;

public class PropagandaPacoteFases : IInputReceivable
{
	#region Public Attributes
	public Enums.InitialLevelNumberOfCampaign CampaignToAdvertise
	{
		get
		{
			return _mCampaignToAdvertise;
		}
		set
		{
			this._mCampaignToAdvertise = value;

			string inAppId = null;

			// Only the Yellow campaign maps to a product; any other value leaves the id null.
			switch (value)
			{
			case Enums.InitialLevelNumberOfCampaign.Yellow:
				{
					inAppId = Constantes.GOLDEN_SOLDIERS_LEVEL_PACK;
					break;
				}
			}

			this.mInAppId = inAppId;

			if (Application.internetReachability != NetworkReachability.NotReachable && !Application.isEditor)
			{
				_ticketPreco.SetActive(true);

				var textMesh = this._ticketPreco.GetComponentInChildren<tk2dTextMesh>();
				// The store price is shown in upper case on the ticket's text mesh.
				textMesh.text = PurchaseManager.Instance.GetProductPrice(this.mInAppId).ToUpperInvariant();
			}
			else
			{
				_ticketPreco.SetActive(false);
			}
			
		}
	}
	#endregion
	#region Private attributes
	[SerializeField] private GameObject _botaoNo;
	[SerializeField] private GameObject _botaoBuy;
	[SerializeField] private GameObject _ticketPreco;
	private string mInAppId;
	Enums.InitialLevelNumberOfCampaign _mCampaignToAdvertise; 
	#endregion
	#region Private methods
	private void Awake()
	{
		PurchaseManager.Instance.CampaignUnlocked += Instance_CampaignUnlocked;

		RegisterButtonAction(_botaoNo.name, delegate(GameObject gameobject) {}, delegate(GameObject gameobject) 
		{
			this.Fechar();
		});

		RegisterButtonAction(_botaoBuy.name, delegate(GameObject gameobject) {}, delegate(GameObject gameobject) 
		{
			// Reads mInAppId at press time, not at registration, so it follows later changes to
			// the campaign.
			PurchaseManager.Instance.PurchaseProduct(mInAppId);
		});
	}

	private void Instance_CampaignUnlocked(Enums.InitialLevelNumberOfCampaign obj)
	{
		// The popup closes itself once the advertised campaign is unlocked, for example after a
		// successful purchase.
		if (obj == CampaignToAdvertise)
		{
			this.Fechar();
		}
	}

	private void OnDestroy()
	{
		PurchaseManager.Instance.CampaignUnlocked -= Instance_CampaignUnlocked;
	}

	private void Fechar()
	{
		LayerManager.Instance.RemoveLayer(gameObject);
	}
	#endregion
}
