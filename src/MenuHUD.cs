/*
 * Drives the main menu's buttons and back key: Play swaps the current top layer for the next
 * selection screen, Restore Purchases hands off to the purchase manager, and Escape raises a
 * two-button quit popup guarded by a flag so only one is open at a time.
 */
using UnityEngine;

public class MenuHUD : IInputReceivable
{

    #region Constantes

        private const string BUTTON_PLAY = "ButtonPlay";
        public GameObject RestorePurchasesObj;
    #endregion

    #region Variaveis Unity

        [SerializeField]
        private GameObject _telaSelecaoPacote;
        [SerializeField]
        private GameObject _telaSelecaoFases;

    #endregion

    #region Variaveis Instancia

        private bool mIsQuitPopUpOpened = false;

    #endregion

    #region Metodos

        // Use this for initialization
        private void Start ()
        { 
            RegisterButtonAction(BUTTON_PLAY, (gameObject) => { }, (gameObject) => 
            { 
                SoundFxManager.Instance.PlayBotao();
                LayerManager.Instance.RemoveTopLayer();
                // With Constantes.GINGER set, the campaign selection step is skipped and the level
                // selection opens straight on the Regular campaign; LevelSelect reads CampaignType
                // in its Start to number the badges and pick the background.
                if (Constantes.GINGER)
                {
                    GameObject activeLayer = LayerManager.Instance.AddLayerOnTop(_telaSelecaoFases, true);
                    LevelSelect levelSelect = activeLayer.GetComponent<LevelSelect>();
                    levelSelect.CampaignType = Enums.InitialLevelNumberOfCampaign.Regular;
                }
                else
                {
                    LayerManager.Instance.AddLayerOnTop(_telaSelecaoPacote, true);  
                }
            });
            RegisterButtonAction(RestorePurchasesObj.name, (gameObject) => { }, (gameObject) =>
            {
                PurchaseManager.Instance.RestorePurchases();
            });
        
        }

        private void Update()
        {
            // The flag stays set until NO is pressed, so repeated Escape presses don't stack
            // popups; YES quits the application.
            if( Input.GetKeyDown( KeyCode.Escape ) && ! mIsQuitPopUpOpened )
            {                             
                    mIsQuitPopUpOpened = true;
                    var popUp = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.PopUp2Btn, true );
                    popUp.GetComponent<PopUp2BtnBehaviour>().Activate( "ARE YOU SURE YOU\nWANT TO QUIT THE GAME?", "YES",
                        () => Application.Quit(),
                        "NO", () => mIsQuitPopUpOpened = false );
            }            
        }
    #endregion

    
}
