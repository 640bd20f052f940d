/*
 * Shows one side's share as a horizontal bar. ChangeProportion scales the child sprite's width to
 * the given percentage. It then shifts the bar by half the lost width so that one edge stays put.
 * An ally bar moves left and an enemy bar moves right.
 */
using System;
using UnityEngine;

public class SquadBar : MonoBehaviour
{
	#region Attributes
	private const float MAX_PERCENTAGE = 100f;
	private const float FULL_SIZE = 1f;
	private float Proportion = 50f;
	private float mStartingX;
	/// <summary>
	/// The bar width at full scale; the shift is measured against it.
	/// </summary>
	private float mStartingWidth = 1.095312f;
	private float percentage;
	[SerializeField] private Faction mType;
	#endregion

	#region Properties
	public Faction Type
	{
		get { return mType; }
	}
	public float Percentage
	{
		get { return this.percentage; }
	}
	private float StartingX
	{
		get 
		{
			// The x position is cached on first read. A position of exactly 0 counts as not yet
			// cached and is read again each time.
			if (mStartingX == 0f)
			{
				mStartingX = transform.position.x;
			}
			return mStartingX;
		}
	}
	#endregion

	#region Methods - Private
	private void Awake()
	{		
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void ChangeProportion(float per)
	{
		percentage = per;
		var sprite = GetComponentInChildren<tk2dSprite>();
		// Example: 50 gives an x scale of 0.5; only the width changes.
		sprite.scale = new Vector3 (FULL_SIZE * per / MAX_PERCENTAGE, FULL_SIZE, FULL_SIZE);

		var newWidth = GetComponentInChildren<tk2dSprite>().GetBounds().size.x;
		float newX;

		if (mType == Faction.Ally)
		{
			// For a sprite centred on its transform, moving by half the lost width keeps the left
			// edge fixed; the enemy branch keeps the right edge fixed.
			newX = this.StartingX - (this.mStartingWidth - newWidth) / 2;
		}
		else
		{
			newX = this.StartingX + (this.mStartingWidth - newWidth) / 2;
		}

		transform.position = new Vector3(newX, transform.position.y, transform.position.z);
	}
	#endregion

	public enum Faction
	{
		None,
		Ally,
		Enemy
	}
}
