/*
 * Lets the player pick between the Regular and Yellow campaigns, or buy the Yellow one. Awake
 * chooses the buy button's sprite and whether a price tag is shown, then wires the buttons. The
 * Yellow button either opens the campaign or starts a purchase, and a completed purchase comes
 * back here through PurchaseManager's CampaignUnlocked event, which is unsubscribed in OnDestroy.
 * Opening a campaign replaces the top layer with the level selection screen and tells it which
 * campaign to number.
 */
using System;
using UnityEngine;

public class MenuSelectCampaign : IInputReceivable
{
    #region Constantes
    private readonly Vector3 RIGHT_BUY_POSITION = new Vector3(0.2f, 0, -0.01f);
    private readonly Vector3 CENTER_BUY_POSITION = new Vector3(0, 0, -0.01f);
    #endregion

    #region Props

    #endregion

    #region Variaveis Unity

        [SerializeField]
        private GameObject _playRegularCampaign;
        [SerializeField]
        private GameObject _playYellowCampaign;
        [SerializeField]
        private GameObject _botaoVoltar;
        [SerializeField]
        private GameObject _botaoComprar;
        [SerializeField]
        private GameObject _menuPrincipal;
        [SerializeField]
        private GameObject _menuSelecaoFases;
        [SerializeField]
        private GameObject _ticketPreco;
    #endregion

    #region Variaveis Instancia

    #endregion

    #region Metodos

        void Awake()
        {
            PurchaseManager.Instance.CampaignUnlocked += CampaignUnlocked;

            var spriteBotao = _botaoComprar.GetComponent<tk2dBaseSprite>();
            spriteBotao.SetSprite(
                CampaignActivationManager.IsUnlocked(Enums.InitialLevelNumberOfCampaign.Yellow) ? 7 : 8 
                );

            // The price tag is hidden and the button centered when the campaign is already owned,
            // in the editor, or offline, so the else branch only runs with a connection, where
            // GetProductPrice returns the store price instead of its offline null.
            if (CampaignActivationManager.IsUnlocked(Enums.InitialLevelNumberOfCampaign.Yellow) 
                || Application.isEditor 
                || Application.internetReachability == NetworkReachability.NotReachable)
            {
                _ticketPreco.SetActive (false);
                _botaoComprar.transform.localPosition = CENTER_BUY_POSITION;
            }
            else if (!CampaignActivationManager.IsUnlocked(Enums.InitialLevelNumberOfCampaign.Yellow))
            {                
                _ticketPreco.SetActive (true);
                var ticketPreco = _ticketPreco.GetComponentInChildren<tk2dTextMesh>();
                ticketPreco.text = PurchaseManager.Instance.GetProductPrice(Constantes.GOLDEN_SOLDIERS_LEVEL_PACK).ToUpperInvariant();
                _botaoComprar.transform.localPosition = RIGHT_BUY_POSITION;
            }

            RegisterButtonAction(_playRegularCampaign.name, (gameObject) => { }, (gameObject) =>
                {
                    StartCampaign (Enums.InitialLevelNumberOfCampaign.Regular);
                });

            RegisterButtonAction(_playYellowCampaign.name, (gameObject) => { }, (gameObject) =>
            {
                if (CampaignActivationManager.IsUnlocked(Enums.InitialLevelNumberOfCampaign.Yellow))
                    StartCampaign(Enums.InitialLevelNumberOfCampaign.Yellow);
                else
                    PurchaseManager.Instance.PurchaseProduct(Constantes.GOLDEN_SOLDIERS_LEVEL_PACK);
            });

            RegisterButtonAction(_botaoVoltar.name, (gameObject) => { }, (gameObject) =>
                {
                    LayerManager.Instance.RemoveTopLayer();
                    LayerManager.Instance.AddLayerOnTop(_menuPrincipal, true);
                });
        }

        /// <summary>
        /// Raised by PurchaseManager after a completed Yellow pack transaction, so buying opens the
        /// newly unlocked campaign straight away.
        /// </summary>
        private void CampaignUnlocked(Enums.InitialLevelNumberOfCampaign obj)
        {
            StartCampaign(obj);
        }

        /// <summary>
        /// CampaignType is set on the freshly pushed layer, and LevelSelect numbers its badges from
        /// it as value minus one plus badge index plus ten per page, so a value of 21 gives level
        /// 21 for badge 1 on the first page.
        /// </summary>
        private void StartCampaign(Enums.InitialLevelNumberOfCampaign initialLevelIndex)
        {
            LayerManager.Instance.RemoveTopLayer();
            GameObject activeLayer = LayerManager.Instance.AddLayerOnTop(_menuSelecaoFases, true);
            LevelSelect levelSelect = activeLayer.GetComponent<LevelSelect>();
            levelSelect.CampaignType = initialLevelIndex;
        }

        void OnDestroy()
        {
            PurchaseManager.Instance.CampaignUnlocked -= CampaignUnlocked;
        }
    #endregion    
}
