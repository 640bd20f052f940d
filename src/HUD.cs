/*
 * Heads-up display shown during a level. Awake subscribes to GameManager progress events, which
 * update the two squad bars and the star icons. Start wires the pause, restart and three
 * projectile-size buttons. Pausing adds the pause layer and pauses GameManager, but only when it
 * is not already paused; the pause button and the Escape key both trigger it. The size buttons act
 * as a radio group over three BlankButton children: the chosen size's marker is hidden and the
 * other two are shown.
 */
using UnityEngine;

public class HUD : IInputReceivable
{
    const string BUTTON_PAUSE = "ButtonPause";
    const string BUTTON_RESTART = "ButtonRestart";
    const string BUTTON_SIZE_1 = "ButtonSize1";
    const string BUTTON_SIZE_2 = "ButtonSize2";
    const string BUTTON_SIZE_3 = "ButtonSize3";

    [SerializeField]
    GameObject mPause;

	private void Awake()
	{
		// Subscribing in Awake, which runs before Start, means progress events update the bars
		// from the start of the level.
		ServiceManager.Instance.Get<GameManager>().ProgressChanged += gameManager_ProgressChanged;
	}
    
    void Start()
    {
        var gameManager = ServiceManager.Instance.Get<GameManager>();

        RegisterButtonAction(BUTTON_PAUSE, (gameobject) => { }, (gameobject) =>
        {
            PauseGame();
        });

        RegisterButtonAction(BUTTON_RESTART, (gameobject) => { }, (gameobject) =>
        {
            Util.LoadScene(Application.loadedLevelName);
            // A restart counts as a loss for EndLevel's purchase-offer cadence; the static counter
            // keeps its value across the scene load.
            EndLevel.mSessionLosses++;
        });

        // The indexes follow hierarchy order, so the size buttons rely on at least three
        // BlankButton children in the same order as the sizes.
        BlankButton[] blankButtons = GetComponentsInChildren<BlankButton>();

       RegisterButtonAction(BUTTON_SIZE_1, (gameobject) => { }, (gameobject) =>
       {
            blankButtons[0].renderer.enabled = false;
            blankButtons[1].renderer.enabled = true;
            blankButtons[2].renderer.enabled = true;
            gameManager.ChangeProjectileRadius(0);
       });
       RegisterButtonAction(BUTTON_SIZE_2, (gameobject) => { }, (gameobject) =>
       {
            blankButtons[0].renderer.enabled = true;
            blankButtons[1].renderer.enabled = false;
            blankButtons[2].renderer.enabled = true;
            gameManager.ChangeProjectileRadius(1);
       });
       RegisterButtonAction(BUTTON_SIZE_3, (gameobject) => { }, (gameobject) =>
       {
            GetComponentsInChildren<BlankButton>()[0].renderer.enabled = true;
            GetComponentsInChildren<BlankButton>()[1].renderer.enabled = true;
            GetComponentsInChildren<BlankButton>()[2].renderer.enabled = false;
            gameManager.ChangeProjectileRadius(2);
       });

        // The initial state shows the third size as selected, without calling
        // ChangeProjectileRadius.
        blankButtons[0].renderer.enabled = true;
        blankButtons[1].renderer.enabled = true;
        blankButtons[2].renderer.enabled = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame();
        }
    }


    private void PauseGame()
    {
        // The Paused check keeps repeated Escape presses from stacking pause layers.
        if (!ServiceManager.Instance.Get<GameManager>().Paused)
        {
            LayerManager.Instance.AddLayerOnTop(mPause, addOverlayOn:true);
            ServiceManager.Instance.Get<GameManager>().Pause(true);
        }
    }

    /// <summary>
    /// Applies the same bar and star update as the progress handler, and can be called directly; it
    /// also writes a debug log.
    /// </summary>
    public void SetPercentage(float alliesPercent, float enemiesPercent)
    {
        Debug.Log("Allies %: " + alliesPercent + ", Enemies %: " + enemiesPercent);

        transform.FindChild("BarraVerde").GetComponent<SquadBar>().ChangeProportion(alliesPercent);
        transform.FindChild("BarraVermelha").GetComponent<SquadBar>().ChangeProportion(enemiesPercent);
        
        GameManager gameManager = ServiceManager.Instance.Get<GameManager>();
        
        // A star icon stays visible while the allies value is below its threshold. For example,
        // with thresholds 30, 60 and 90 and allies at 70, only Star3 renders.
        transform.FindChild("Star1").renderer.enabled = alliesPercent < gameManager.OneStarPercentage;
        transform.FindChild("Star2").renderer.enabled = alliesPercent < gameManager.TwoStarsPercentage;
        transform.FindChild("Star3").renderer.enabled = alliesPercent < gameManager.ThreeStarsPercentage;
    }

    /// <summary>
    /// Handler for GameManager.ProgressChanged, subscribed in Awake.
    /// </summary>
    private void gameManager_ProgressChanged(float alliesPercent, float enemiesPercent)
    {
        transform.FindChild("BarraVermelha").GetComponent<SquadBar>().ChangeProportion(enemiesPercent);
        transform.FindChild("BarraVerde").GetComponent<SquadBar>().ChangeProportion(alliesPercent);

        GameManager gameManager = ServiceManager.Instance.Get<GameManager>();

        transform.FindChild("Star1").renderer.enabled = alliesPercent < gameManager.OneStarPercentage;
        transform.FindChild("Star2").renderer.enabled = alliesPercent < gameManager.TwoStarsPercentage;
        transform.FindChild("Star3").renderer.enabled = alliesPercent < gameManager.ThreeStarsPercentage;
    }
}
