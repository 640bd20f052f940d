/*
 * Keeps the level score. Start subscribes to GameManager's explosion event, so it relies on that
 * manager being registered during Awake. Each explosion counts the affected enemy and ally
 * soldiers, and CalculateScore turns the counts into points added to Score. The Score setter
 * raises ScoreChanged only when the value actually changes.
 */
using System;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	#region Attributes

	[SerializeField] private int mPointsPerEnemy;
	[SerializeField] private int mCleanShotMultiplier;
	private int mScore;
	#endregion

	#region Events
	public event EventHandler<EventArgs> ScoreChanged;
	#endregion
	#region Properties
	public int Score
	{
		get { return this.mScore; }
		private set
		{
			if (value != this.mScore)
			{
				this.mScore = value;
				if (ScoreChanged != null)
				{
					ScoreChanged(this, EventArgs.Empty);
				}
			}
		}
	}
	#endregion

	#region Methods - private
	private int CalculateScore(int enemiesKilled, int alliesKilled)
	{
		// Example: with 10 points per enemy, 3 enemies and no allies give (6 - 0) × 10 = 60,
		// multiplied by the clean-shot factor. With 1 ally the result is (6 - 1) × 10 = 50 and no
		// factor applies. The result can be negative.
		int score = ((2 * enemiesKilled) - alliesKilled) * this.mPointsPerEnemy;
		if (alliesKilled == 0)
		{
			return this.mCleanShotMultiplier * score;
		}
		return score;
	}
	private void Start()
	{
		GameManager gameManager = ServiceManager.Instance.Get<GameManager>();
		// Vai ser chamado todos os disparos, precisa atualizar placar!
		gameManager.ProjectileExploded += new ExplosionHandler(gm_ProjectileExploded);
	}

	private void gm_ProjectileExploded(Collider[] affected)
	{
		int alliesKilled = 0;
		int enemiesKilled = 0;

		foreach(Collider c in affected)
		{
			// Colliders without a Soldier component are ignored.
			Soldier soldier = c.GetComponent<Soldier>();
			if (soldier != null)
			{
				if (soldier.Type == Soldier.Faction.Enemy)
				{
					enemiesKilled++;
				}
				else
				{
					alliesKilled++;
				}
			}
		}
		this.Score += this.CalculateScore(enemiesKilled, alliesKilled);
	}

	private void sp_SoldierExploded(object sender, EventArgs e)
	{
		Soldier soldier = (Soldier)sender;
	}
	#endregion
}
