using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the level's soldiers, those standing on each side.
/// </summary>
public class SoldierProvider : IServiceProvider
{
	#region Events
	public event EventHandler<EventArgs> SoldierExploded;
	#endregion

	#region Attributes
	private List<Soldier> mStanding = new List<Soldier>();
	#endregion

	#region Properties
	/// <summary>
	/// The soldiers of the level when the provider was made.
	/// </summary>
	public int Count { get; private set; }

	public int TotalAllies
	{
		get { return this.mStanding.FindAll(soldier => soldier.Type == Soldier.Faction.Ally).Count; }
	}

	public int TotalEnemies
	{
		get { return this.mStanding.FindAll(soldier => soldier.Type == Soldier.Faction.Enemy).Count; }
	}
	#endregion

	#region Constructors
	public SoldierProvider()
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(Soldier)))
		{
			Soldier soldier = (Soldier)found;
			soldier.Exploded += new EventHandler<EventArgs>(soldier_Exploded);
			this.mStanding.Add(soldier);
		}
		this.Count = this.mStanding.Count;
	}
	#endregion

	#region Methods - Private
	/// <summary>
	/// Raises SoldierExploded while the soldier still counts, then stops counting it.
	/// </summary>
	private void soldier_Exploded(object sender, EventArgs e)
	{
		if (SoldierExploded != null)
		{
			SoldierExploded(sender, e);
		}
		this.mStanding.Remove((Soldier)sender);
	}
	#endregion
}
