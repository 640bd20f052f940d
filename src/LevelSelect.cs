using UnityEngine;

public class LevelSelect : IInputReceivable
{

    #region Props

        public Enums.InitialLevelNumberOfCampaign CampaignType { get; set; }

    #endregion

    #region Constants
    private const string BUTTON_NEXT = "ButtonNext";
    private const string BUTTON_PREVIOUS = "ButtonPrev";
    private const uint LEVELS_PER_PAGE = 10;
    private const uint NUMBER_OF_PAGES = 2;
    private const int INDEX_SPRITE_VERMELHA = 18;
    private const int INDEX_SPRITE_AMARELA = 9;
    #endregion

    #region VariaveisDeInstancia
        private uint mActualPageIndex = 0;
    #endregion

    #region VariaveisInspector

        [SerializeField]
        private GameObject _mainMenu;
        [SerializeField]
        private GameObject _menuSelecaoCampanha;
        [SerializeField]
        private tk2dBaseSprite _fundo;
        [SerializeField]
        private tk2dSpriteCollection _collectionFundoVermelho;
        [SerializeField]
        private tk2dSpriteCollection _collectionFundoAmarelo;
        [SerializeField]
        private GameObject _botaoVoltarTela;

    #endregion

    #region Metodos

        // Use this for initialization
        void Start ()
        {
            RegisterButtonAction( BUTTON_NEXT,   (gameobject) => { }, (gameobject) => 
            { 
                SoundFxManager.Instance.PlayBotao();
                mActualPageIndex++; 
                UpdateButtons(); 
            } );

            RegisterButtonAction(BUTTON_PREVIOUS, (gameobject) => { }, (gameobject) => 
            { 
                SoundFxManager.Instance.PlayBotao();
                mActualPageIndex--; 
                UpdateButtons(); 
            } );

            RegisterButtonAction(_botaoVoltarTela.name, (gameobject) => { }, (gameobject) =>
                {
                    SoundFxManager.Instance.PlayBotao();
                    VoltarMenuAnterior();
                });

            for( uint i = 1; i <= LEVELS_PER_PAGE; i++ )
            {
                RegisterButtonAction( "Level" + i, (gameObject) => {}, (gameobject) =>
                    {
                        SoundFxManager.Instance.PlayBotao();
                        LevelBadge levelBadge = gameobject.GetComponent<LevelBadge>();
                        if (levelBadge.NumeroFase == 1)
                        {
                            Util.LoadScene("Tutorial");                            
                        }
                        else
                        {
                            Util.LoadScene( "Level" + levelBadge.NumeroFase );
                        }
                    } );
            }
            UpdateButtons();

            switch (CampaignType)
            {
                case Enums.InitialLevelNumberOfCampaign.Regular:                
                    _fundo.SetSprite(_collectionFundoVermelho.spriteCollection, INDEX_SPRITE_VERMELHA);
                    break;
                case Enums.InitialLevelNumberOfCampaign.Yellow:
                    _fundo.SetSprite(_collectionFundoAmarelo.spriteCollection, INDEX_SPRITE_AMARELA);
                    break;
            }
            
        }

        private void UpdateButtons()
        {
            _botaoVoltarTela.SetActive( mActualPageIndex == 0 );
            transform.Find( BUTTON_PREVIOUS ).gameObject.SetActive( mActualPageIndex != 0 );
            transform.Find( BUTTON_NEXT ).gameObject.SetActive( mActualPageIndex < NUMBER_OF_PAGES - 1 );

            for (uint i =1; i <= LEVELS_PER_PAGE; i++)
            {
                string levelName = "Level" + i;
                LevelBadge level = GameObject.Find(levelName).GetComponent<LevelBadge>();
                level.NumeroFase = (uint)CampaignType - 1 + i + (LEVELS_PER_PAGE * mActualPageIndex);
            }
        }
    #endregion
        
        #region Actions
        private void Update()
        {
            #if UNITY_ANDROID || UNITY_EDITOR_WIN
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    VoltarMenuAnterior();
                }
            #endif
        }

        private void VoltarMenuAnterior()
        {
            LayerManager.Instance.RemoveTopLayer();
            if (!Constantes.GINGER)
                LayerManager.Instance.AddLayerOnTop(_menuSelecaoCampanha, false);
            else
                LayerManager.Instance.AddLayerOnTop(_mainMenu, false);
            
        }        
    #endregion
}
