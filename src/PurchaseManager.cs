/*
 * Wraps Unibiller as one shared instance, created by the static constructor, whose constructor
 * subscribes to the billing callbacks. A state field gates the work: Initialize, RestorePurchases
 * and PurchaseProduct only start from Idle, set Initializing, Restoring or Purchasing, and the
 * matching callback returns it to Idle. Purchases and restores push a waiting popup first, and the
 * completion handlers remove the top layer before showing the result, so that popup must still be
 * on top when they run. Unlocking the Yellow campaign is reported through the CampaignUnlocked
 * event.
 */
using System;
using UnityEngine;
using peldador.Flurry;

public class PurchaseManager
{
    #region constants

    #endregion constants

    #region fields

    private bool mInitialized;

    private ePurchaseStates mCurrentState;

    #endregion fields

    #region properties

    /// <summary>
    /// Raised whenever Unibiller reports ready, on success and on failure alike; the event carries
    /// no result.
    /// </summary>
    public event System.EventHandler<System.EventArgs> UnibillerReady;

    public static PurchaseManager Instance { get; private set; }

    #endregion properties

    #region Constructors

    static PurchaseManager()
    {
        Instance = new PurchaseManager();        
    }

    public PurchaseManager()
    {
        Unibiller.onBillerReady += HandleUnibillerReady;
        Unibiller.onPurchaseComplete += HandlePurchaseSuccessful;
        Unibiller.onPurchaseFailed += HandlePurchaseFailed;
        Unibiller.onPurchaseCancelled += HandlePurchaseCancelled;
        Unibiller.onTransactionsRestored += HandleTransactionsRestored; 
    }

    

    #endregion Constructors

    #region Methods

    public void Initialize()
    {
        // After a successful setup mInitialized blocks further calls, while a failed attempt
        // leaves it false so a later purchase or restore can retry through the CONNECTION ERROR
        // path.
        if (mCurrentState == ePurchaseStates.Idle &&
            mInitialized == false)
        {
            mCurrentState = ePurchaseStates.Initializing;
            Unibiller.Initialise();
        }
    }

    void HandleUnibillerReady (UnibillState state)
    {
        // The state returns to Idle only after listeners run, so a listener calling
        // PurchaseProduct from here would still see Initializing and get the CONNECTION ERROR
        // popup.
        mInitialized = state == UnibillState.SUCCESS;
        if(UnibillerReady != null)
        {
            UnibillerReady(this, EventArgs.Empty);
        }
        mCurrentState = ePurchaseStates.Idle;
    }

    public void RestorePurchases()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Being busy or uninitialized is shown as a connection error and Initialize is
            // retried; Initialize does nothing while another operation runs or once setup has
            // succeeded.
            if (mCurrentState == ePurchaseStates.Idle && mInitialized)
            {
                mCurrentState = ePurchaseStates.Restoring;
                var popup = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp, true );
                popup.GetComponent<PopUpBehaviour>().Activate( "RESTORING...", string.Empty, 0, null );
                Unibiller.restoreTransactions();
            }
            else
            {
                var popup = LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.PopUp, true);
                popup.GetComponent<PopUpBehaviour>().Activate("CONNECTION ERROR", "OK", 0, null);
                Initialize();
            }
        }
        else
        {            
            var popup = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp, true );
            popup.GetComponent<PopUpBehaviour>().Activate("NO CONNECTION", "OK", 0, null);
        }
    }

    /// <summary>
    /// Removes the RESTORING... popup pushed by RestorePurchases before showing the result.
    /// </summary>
    void HandleTransactionsRestored (bool success)
    {        
        LayerManager.Instance.RemoveTopLayer();
        var popup = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp, true );
        popup.GetComponent<PopUpBehaviour>().Activate( "RESTORATION " + ( success ? "SUCCESSFUL" : "FAILED" ), "OK", 0, null );
        mCurrentState = ePurchaseStates.Idle;
    }

    public void PurchaseProduct(string productId)
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (mCurrentState == ePurchaseStates.Idle && mInitialized)
            {
                mCurrentState = ePurchaseStates.Purchasing;
                AbreModalCompra();

                Unibiller.initiatePurchase(productId);
            }
            else
            {
                var popup = LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.PopUp, true);
                popup.GetComponent<PopUpBehaviour>().Activate("CONNECTION ERROR", "OK", 0, null);
                Initialize();
            }
        }
        else
        {            
            var popup = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp, true );
            popup.GetComponent<PopUpBehaviour>().Activate( "NO CONNECTION", "OK", 0, null );
        }        
    }

    /// <summary>
    /// Returns null when offline, otherwise the store's localized price string for the id.
    /// </summary>
    public string GetProductPrice(string productId)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            PurchasableItem item = Unibiller.GetPurchasableItemById(productId);
            return item.localizedPriceString;
        }
        return null;
    }

    private void AbreModalCompra()
    {
        var popup = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp, true );
        popup.GetComponent<PopUpBehaviour>().Activate( "PURCHASING...", string.Empty, 0, null );
    }

    /// <summary>
    /// Resets the state and swaps the PURCHASING... popup pushed by AbreModalCompra for a result
    /// popup with an OK button.
    /// </summary>
    private void FechaModalCompra(string text)
    {
        mCurrentState = ePurchaseStates.Idle;
        LayerManager.Instance.RemoveTopLayer();
        var popup = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp, true );
        popup.GetComponent<PopUpBehaviour>().Activate( text, "OK", 0, null );
    }

    private void HandlePurchaseFailed(PurchasableItem item)
    {
        // Callbacks arriving outside Purchasing are ignored, so no popup is removed when
        // PurchaseProduct opened none.
        if(mCurrentState == ePurchaseStates.Purchasing)
        {
            FechaModalCompra("PURCHASE FAILED");
        }
    }

    private void HandlePurchaseCancelled(PurchasableItem item)
    {
        if(mCurrentState == ePurchaseStates.Purchasing)
        {
            FechaModalCompra("PURCHASE CANCELED");
        }
    }

    private void HandlePurchaseSuccessful(PurchasableItem item)
    {
        // Stays null except for the Yellow campaign pack, so CampaignUnlocked fires only for that
        // product.
        Enums.InitialLevelNumberOfCampaign? campaign = null;
        // Each item is applied in every state, Restoring included, but analytics events are logged
        // and the modal closed only for purchases started through PurchaseProduct.
        switch (item.Id)
        {
            case "Parabola":
                CompleteProjectileTrajectory.Activate();
                if(mCurrentState == ePurchaseStates.Purchasing)
                {
                    FlurryController.LogEvent("PurchasedTrajectory");
                }
                break;
            case "NoAds":                
                AdActivationManager.Instance.DisableAds();
                if(mCurrentState == ePurchaseStates.Purchasing)
                {
                    FlurryController.LogEvent("PurchasedRemoveAds");
                }
                break;
            case "br.com.teltemex.toywars.yellowcampaign":
                AdActivationManager.Instance.DisableAds();
                CampaignActivationManager.Unlock( Enums.InitialLevelNumberOfCampaign.Yellow );
                campaign = Enums.InitialLevelNumberOfCampaign.Yellow;
                if (mCurrentState == ePurchaseStates.Purchasing)
                {
                    FlurryController.LogEvent("PurchasedYellowCampaign");
                }
                break;
            default:
                break;
        }

        if(mCurrentState == ePurchaseStates.Purchasing)
        {
            FechaModalCompra("PURCHASE SUCCESSFUL");
        }

        // Fired after the result popup replaces the modal, even when the transaction arrived
        // outside Purchasing; MenuSelectCampaign listens to open the unlocked campaign.
        if (campaign.HasValue && CampaignUnlocked != null)
        {
            CampaignUnlocked( campaign.Value );
        }
    }

    public event Action<Enums.InitialLevelNumberOfCampaign> CampaignUnlocked;

    #endregion Methods

    #region Enums

    /// <summary>
    /// Idle is the only state from which an initialize, restore or purchase may start.
    /// </summary>
    private enum ePurchaseStates
    {
        Idle,
        Initializing,
        Restoring,
        Purchasing,
    }
    #endregion Enums
}
