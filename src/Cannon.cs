using System.Collections;
using UnityEngine;

/// <summary>
/// Fires a projectile from its child Hole along transform.up; the explosion blows up the soldiers
/// within the radius chosen by index.
/// </summary>
public class Cannon : MonoBehaviour
{
	#region Constants
	private const string HOLE_NAME = "Hole";
	#endregion

	#region Events
	public event CannonShot CannonShooted;
	#endregion

	#region Attributes
	[SerializeField] private int mShots = 3;
	[SerializeField] private float[] mRadius = { 0.5f, 1f, 1.5f };
	private bool mShotFlying;
	#endregion

	#region Properties
	public int RemainingShots
	{
		get { return this.mShots; }
	}

	/// <summary>
	/// False while a shot flies.
	/// </summary>
	public bool Enabled
	{
		get { return !this.mShotFlying; }
	}
	#endregion

	#region Methods - Public
	public void Shoot(float impulse, ExplosionHandler exploded, int radiusIndex)
	{
		this.mShots--;
		this.mShotFlying = true;
		this.StartCoroutine(this.Fly(this.transform.FindChild(HOLE_NAME).position, this.transform.up * impulse, exploded, this.mRadius[radiusIndex]));
		if (CannonShooted != null)
		{
			CannonShooted();
		}
	}
	#endregion

	#region Methods - Private
	/// <summary>
	/// Follows p = s + v*t + g*t^2/2, the path AimParabolaComponent previews, until the first
	/// collider in the way or the end of its life span.
	/// </summary>
	private IEnumerator Fly(Vector3 start, Vector3 velocity, ExplosionHandler exploded, float radius)
	{
		Vector3 position = start;
		float time = 0f;
		while (time < Constantes.LIFE_SPAN)
		{
			yield return null;
			time = Mathf.Min(time + Time.deltaTime, Constantes.LIFE_SPAN);
			Vector3 next = start + time * (velocity + (Physics.gravity * time * 0.5f));
			Vector3 step = next - position;
			RaycastHit hit;
			if (step.magnitude > 0f && Physics.Raycast(new Ray(position, step), out hit, step.magnitude))
			{
				position = hit.point;
				break;
			}
			position = next;
		}
		this.Explode(position, radius, exploded);
	}

	/// <summary>
	/// The soldiers within the radius explode before the handler gets what the radius holds.
	/// </summary>
	private void Explode(Vector3 position, float radius, ExplosionHandler exploded)
	{
		Collider[] affected = Physics.OverlapSphere(position, radius);
		foreach (Collider collider in affected)
		{
			Soldier soldier = collider.GetComponent<Soldier>();
			if (soldier != null)
			{
				soldier.Explode();
			}
		}
		this.mShotFlying = false;
		exploded(affected);
	}
	#endregion
}
