/*
 * Sets up the menu scene: Awake registers this object as the top input receiver, pushes the HUD
 * layer and loads game data from XML, then Start begins the menu music.
 */
using UnityEngine;
using peldador.Flurry;
using Prime31;

public class MenuManager : IInputReceivable, IServiceProvider
{
    #region CONSTS
        private const float MAX_RAYCAST_DISTANCE = 100f;
        #endregion

        #region SERIALIZABLES
        [SerializeField]
        private GameObject mHUD1;
        #endregion

        #region NONSERIALIZABLES
        private int mIndexRadius = 0;
        #endregion

        void Awake()
        {            
            LayerManager.Instance.RegisterInputReceivableOnTop(this, true);
            LayerManager.Instance.AddLayerOnTop(mHUD1, false);
            GameData.LoadDataFromXML();
        }

        private void Start()
        {
            SoundManager.Instance.PlayMenuMusic();
        }
}
