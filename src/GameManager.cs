/*
 * Runs one level. Awake registers the soldier provider and this manager as services, takes
 * touches, and may show a tutorial. Start wires aim events to the cannon and computes each side's
 * share of the soldiers. Soldier explosions update the progress percentages and start a delayed
 * end-of-level check. When the last shot lands, CheckWin runs instead. EndLevel shows the result
 * layer only once, and SaveProgress stores stars and unlocks the next level.
 */
using System;
using System.Collections;
using peldador.Flurry;
using UnityEngine;

/// <summary>
/// Unity adds an AimAssistant to the same GameObject, which Awake then fetches.
/// </summary>
[RequireComponent(typeof(AimAssistant))]
public class GameManager : IInputReceivable, IServiceProvider
{
	#region Events
	public event ExplosionHandler ProjectileExploded;
	public event ProgressHandler ProgressChanged;
	public event EventHandler<EventArgs> LastShotFired;
	#endregion
	#region Attributes
	private const float MAX_PERCENTAGE = 100f;
	[SerializeField] private GameObject mHUD;
	[SerializeField] private GameObject mEndLevel;
	[SerializeField] private float mOneStarPercentage;
	[SerializeField] private float mTwoStarsPercentage;
	[SerializeField] private float mThreeStarsPercentage;
	public float mAlliesPercentage;
	public float mEnemiesPercentage;
	
	[SerializeField] private Enums.TipoTutorial _tipoTutorial;
	
	/// <summary>
	/// The percentage points each soldier is worth out of 100.
	/// </summary>
	private float soldierPercentage;
	private AimAssistant mAim;
	public Cannon mCurrentCannon;
	/// <summary>
	/// Passed to every Shoot call; ChangeProjectileRadius replaces it.
	/// </summary>
	private int mIndexRadius = 2;
	#endregion

	#region Properties
	public float OneStarPercentage
	{
		get { return this.mOneStarPercentage; }
	}
	public float TwoStarsPercentage
	{
		get { return this.mTwoStarsPercentage; }
	}
	public float ThreeStarsPercentage
	{
		get { return this.mThreeStarsPercentage; }
	}
	public float AlliesPercentage
	{
		get { return this.mAlliesPercentage; }
	}
	public int EnemiesKilled { get; private set; }
	public int AlliesKilled { get; private set; }
	public bool Paused { get; private set; }
	public bool Finished { get; private set; }
	public bool IsLevelSucessful { get; private set; }
	#endregion
	#region Properties - for testing only
	public float SoldierPercentage
	{
		get { return this.soldierPercentage; }
	}
	#endregion

	#region Methods - Private
	private void Awake()
	{
		this.mAim = this.GetComponent<AimAssistant>();
		SoldierProvider soldierProvider = new SoldierProvider();
		ServiceManager.Instance.Add(soldierProvider);
		// Services are registered in Awake so that the Start methods of AimAssistant and
		// ScoreManager can find this manager.
		ServiceManager.Instance.Add(this);
		LayerManager.Instance.RegisterInputReceivableOnTop(this, true);
		LayerManager.Instance.AddLayerOnTop(this.mHUD, false);
		// The tutorial popup appears only when a tutorial type is set and has not yet been viewed.
		if(this._tipoTutorial != Enums.TipoTutorial.NULO)
		{
			if(!TutorialActivationManager.IsViewed(this._tipoTutorial))
			{
				GameObject tutorialPopupGO = LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.TutorialPopup, true);
				TutorialPopup script = tutorialPopupGO.GetComponent<TutorialPopup>();
				script.SetTipoTutorial(_tipoTutorial);
			}
		}
		Finished = false;

		soldierProvider.SoldierExploded += new EventHandler<EventArgs>(soldierProvider_SoldierExploded);
	}

	private void Start()
	{
		this.mAim.AimChanged += new AimHandler(mAim_AimChanged);
		this.mAim.PlacedShot += new ShotHandler(mAim_PlacedShot);
		this.mCurrentCannon.CannonShooted += new CannonShot(mCurrentCannon_CannonShooted);
		this.CalculateSoldierInitialPercentage();

		SoundManager.Instance.PlayGameMusic();

		// Called once by hand so the shot counter shows the initial remaining shots before any
		// shot is fired.
		this.mCurrentCannon_CannonShooted();
	}

	private void mCurrentCannon_CannonShooted()
	{
		GameObject.Find("NumBombas").GetComponent<tk2dTextMesh>().text = this.mCurrentCannon.RemainingShots.ToString();
		// Commit applies the new text to the tk2d mesh; without it the counter would not change on
		// screen.
		GameObject.Find("NumBombas").GetComponent<tk2dTextMesh>().Commit();
	}

	private void CalculateSoldierInitialPercentage()
	{
		SoldierProvider soldierProvider = ServiceManager.Instance.Get<SoldierProvider>(); 
		// Example: 8 soldiers give 12.5 each, so 5 allies start at 62.5 and 3 enemies at 37.5.
		this.soldierPercentage = MAX_PERCENTAGE / soldierProvider.Count;
		this.mAlliesPercentage = soldierProvider.TotalAllies * this.soldierPercentage;
		this.mEnemiesPercentage = soldierProvider.TotalEnemies * this.soldierPercentage;
		if (ProgressChanged != null)
		{
			ProgressChanged(mAlliesPercentage, mEnemiesPercentage);
		}
	}

	private void soldierProvider_SoldierExploded(object sender, EventArgs e)
	{
		SoldierProvider soldierProvider = ServiceManager.Instance.Get<SoldierProvider>(); 
		Soldier soldier = (Soldier)sender;
		if (soldier.Type == Soldier.Faction.Enemy)
		{
			this.EnemiesKilled++;
			if (ProgressChanged != null)
			{
				// The percentages are recomputed only when ProgressChanged has subscribers.
				// Example: at 12.5 per soldier, with TotalAllies 5 and EnemiesKilled 1, the
				// allies' share becomes 75.
				this.mAlliesPercentage = this.soldierPercentage * (soldierProvider.TotalAllies + this.EnemiesKilled);
				this.mEnemiesPercentage = this.soldierPercentage * (soldierProvider.TotalEnemies + this.AlliesKilled - 1);
			} 
			AsyncManager.Execute(this, WaitToCheckEndLevel);
		}
		else
		{
			this.AlliesKilled++;
			if (ProgressChanged != null)
			{
				this.mAlliesPercentage = this.soldierPercentage * (soldierProvider.TotalAllies + this.EnemiesKilled - 1);
				this.mEnemiesPercentage = this.soldierPercentage * (soldierProvider.TotalEnemies + this.AlliesKilled);
			}
			AsyncManager.Execute(this, WaitToCheckEndLevel);
		}
		this.ProgressChanged(this.mAlliesPercentage, this.mEnemiesPercentage);
	}

	/// <summary>
	/// The 2.5 s delay lets the explosion settle. With shots left, a board emptied of allies loses
	/// and one emptied only of enemies wins.
	/// </summary>
	private IEnumerator WaitToCheckEndLevel()
	{
		yield return new WaitForSeconds(2.5f);
		
		SoldierProvider sProvider = ServiceManager.Instance.Get<SoldierProvider>(); 
		
		// When no shots remain, this check does nothing and the outcome is left to CheckWin, which
		// is started from the last shot's callback.
		if (mCurrentCannon.RemainingShots != 0)
		{	
			if (sProvider.TotalAllies == 0)
			{
				this.EndLevel(false);
			}
			else if (sProvider.TotalEnemies == 0)
			{
				this.EndLevel(true);
			}
		}
	}

	private void mAim_AimChanged(Vector3 direction)
	{
		if (direction.y < 0f)
		{
			// Clamping y to 0 keeps the cannon from pointing below horizontal.
			direction.y = 0f;
		}
		// The cannon's up axis is aligned with the drag direction.
		this.mCurrentCannon.transform.up = direction;	
	}
	private void mAim_PlacedShot(float impulse)
	{

		if (this.mCurrentCannon.Enabled && this.mCurrentCannon.RemainingShots > 0)
		{
			// The callback runs when the projectile explodes. It passes on the affected colliders,
			// and after the final shot it raises LastShotFired and starts the delayed win check.
			this.mCurrentCannon.Shoot(impulse, delegate(Collider[] affected)
			{
				if (ProjectileExploded != null)
				{
					ProjectileExploded(affected);
				}
				if (this.mCurrentCannon.RemainingShots == 0)
				{
					if (LastShotFired != null)
					{
						LastShotFired(this, EventArgs.Empty);
					}
					AsyncManager.Execute(this, CheckWin);
				}
			}, this.mIndexRadius);
		}
	}

	private void EndLevel(bool success)
	{
		this.IsLevelSucessful = success;
		
		//Se venceu e tiver tutorial, marca como já visualizado para não exibir mais
		if(success && this._tipoTutorial != Enums.TipoTutorial.NULO)
		{
			TutorialActivationManager.View(this._tipoTutorial);
		}
			
		// Only the first call shows the end layer and plays a sound. IsLevelSucessful and the
		// tutorial mark are still updated on every call.
		if (!this.Finished)
		{
			this.Finished = true;
			LayerManager.Instance.AddLayerOnTop(mEndLevel, true);
			if (success)
			{
				SoundFxManager.Instance.PlayVitoria();
			}
			else
			{
				SoundFxManager.Instance.PlayDerrota();
			}
		}
	}
	/// <summary>
	/// With no enemies left, the level is won only if the allies' share reaches the one-star
	/// threshold; else it is lost.
	/// </summary>
	private IEnumerator CheckWin()
	{
		yield return new WaitForSeconds(2.5f);
		SoldierProvider sProvider = ServiceManager.Instance.Get<SoldierProvider>();
		if (sProvider.TotalEnemies == 0)
		{
			if (this.mAlliesPercentage >= this.ThreeStarsPercentage)
			{	
				this.EndLevel(true);
			}
			else if (this.mAlliesPercentage >= this.TwoStarsPercentage)
			{
				this.EndLevel(true);
			}
			else if (this.mAlliesPercentage >= this.OneStarPercentage)
			{
				this.EndLevel(true);
			}
			else
			{
				this.EndLevel(false);
			}
		}
		else
		{
			this.EndLevel(false); 
		}
	}
	#endregion

	#region Methods - Public
	public override bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase)
	{
		if (touchPhase == InputManager.TouchPhases.Began)
		{
			// A touch that begins here pushes the aim receiver on top and forwards the same Began
			// touch, so aiming starts without a second tap. Later phases then go to AimAssistant
			// until it unregisters itself.
			LayerManager.Instance.RegisterInputReceivableOnTop(this.mAim, true);
			this.mAim.OnTouch(screenPosition, touchPhase);
		}
		return true;
	}
	public void Pause(bool paused)
	{
		if (paused)
		{
			// A time scale of 0 freezes scaled time, so the WaitForSeconds delays in the end
			// checks also stall while the game is paused.
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}

		this.Paused = paused;
	}
	private void OnApplicationPause(bool paused)
	{
		this.Pause(paused);
	}
	private void OnDestroy()
	{
		// Resets the time scale so a scene loaded afterwards does not start frozen.
		this.Pause(false);
		SoldierProvider soldierProvider = ServiceManager.Instance.Get<SoldierProvider>(); 
		// A new delegate for the same target and method compares equal, so this removes the
		// handler that Awake added.
		soldierProvider.SoldierExploded -= new EventHandler<EventArgs>(soldierProvider_SoldierExploded);
		ServiceManager.Instance.Remove(soldierProvider);
		ServiceManager.Instance.Remove(this);
	}

	public void ChangeProjectileRadius(int projectileIndex)
	{
		this.mIndexRadius = projectileIndex;

		FlurryController.LogEvent("ChangedProjectileRadius", false);
	}

	public void SaveProgress(int stars)
	{
		int numberOfLevel = Util.GetNumeroFase(); 
		GameData.GetInstance().SetLevelState(numberOfLevel, (Enums.LevelStates)stars);
		// The next level is unlocked only while numberOfLevel + 1 is within the length of
		// levelStates; the whole GameData is then written to XML.
		if(numberOfLevel + 1 <= GameData.GetInstance().levelStates.Length)
			GameData.GetInstance().SetLevelState (numberOfLevel + 1, Enums.LevelStates.Unlocked_NoStars);
		Serializador.SerializeGameDataToXML(GameData.GetInstance());
	}

	#endregion


}
