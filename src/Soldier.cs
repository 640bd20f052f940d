using System;
using UnityEngine;

/// <summary>
/// A soldier of either side, standing on a collider of its own object.
/// </summary>
public class Soldier : MonoBehaviour
{
	public enum Faction
	{
		Ally,
		Enemy
	}

	#region Events
	public event EventHandler<EventArgs> Exploded;
	#endregion

	#region Attributes
	[SerializeField] private Faction mType;
	#endregion

	#region Properties
	public Faction Type
	{
		get { return this.mType; }
	}
	#endregion

	#region Methods - Public
	/// <summary>
	/// Called when an explosion reaches the soldier; a soldier explodes only once.
	/// </summary>
	public void Explode()
	{
		if (this.gameObject.activeSelf)
		{
			if (Exploded != null)
			{
				Exploded(this, EventArgs.Empty);
			}
			this.gameObject.SetActive(false);
		}
	}
	#endregion
}
