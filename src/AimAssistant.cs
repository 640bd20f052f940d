/*
 * Turns a touch drag into a cannon aim and a shot strength. A touch starts the aim at the cannon's
 * position. Each move reprojects the finger onto the z = 0 plane and redraws the preview curve.
 * AimChanged receives the drag vector. On release, the drag length times the force multiplier is
 * raised as PlacedShot, but only when it exceeds the threshold. The class registers itself as a
 * service so the parabola preview can read the same multiplier.
 */
using System;
using UnityEngine;

public class AimAssistant : IInputReceivable, IServiceProvider
{
	#region Constants
	private const string HOLE_NAME = "Hole";
	private const float IMPULSE_THRESHOLD = 0.8f;
	#endregion

	#region Attributes
	private Vector3 mStart;
	private Vector3 mEnd;
	/// <summary>
	/// A plane through the origin with normal -z, so every hit point lies at z = 0.
	/// </summary>
	private Plane mCollisionPlane = new Plane(Vector3.back, Vector3.zero);
	[SerializeField] private AimComponent mParabolaComponent;
	private Cannon mCanhaoAtivo;
	[SerializeField] private float mForceMultiplier = 2f;

	#endregion
	#region Events
	public event AimHandler AimChanged;
	public event ShotHandler PlacedShot;
	#endregion
	#region Properties
	public float ForceMultiplier
	{
		get { return this.mForceMultiplier; }
	}
	#endregion

	#region Methods - Private
	private void Start()
	{
		// The cannon is read once here, so this relies on GameManager having registered itself
		// during its Awake.
		this.mCanhaoAtivo = ServiceManager.Instance.Get<GameManager>().mCurrentCannon;
		ServiceManager.Instance.Add(this);
	}
	private void TransformPoints(Vector3 start, Vector3 end)
	{
		// The start point always snaps to the cannon's current position, whatever start value is
		// passed in.
		this.mStart = this.mCanhaoAtivo.transform.position;
		this.mEnd = end;

	}
	private void DrawComponents()
	{
		// The preview is shifted by the vector from the cannon to its "Hole" child, so the curve
		// leaves the muzzle rather than the cannon's pivot.
		Vector3 offset = this.mCanhaoAtivo.transform.FindChild(HOLE_NAME).position - this.mCanhaoAtivo.transform.position;
		this.mParabolaComponent.Draw(mStart, mEnd, offset);
	}
	#endregion

	#region Methods - Public
	public override bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase)
	{
		switch (touchPhase)
		{
			case InputManager.TouchPhases.Began:
				Vector3 hitPoint = GetHitPoint(screenPosition);
				TransformPoints(hitPoint, hitPoint);
				this.mParabolaComponent.Visible = true;
				DrawComponents();
				break;
			case InputManager.TouchPhases.Moved:
				TransformPoints(mStart, GetHitPoint(screenPosition));
				DrawComponents();
				if (AimChanged != null)
				{
					AimChanged(mEnd - mStart);
				}
				break;
			case InputManager.TouchPhases.Ended:
				this.mParabolaComponent.Visible = false;
				TransformPoints(mStart, GetHitPoint(screenPosition));
				if (AimChanged != null)
				{
					AimChanged(mEnd - mStart);
				}
				// Example: a drag of length 0.5 with multiplier 2 gives 1.0, which is above 0.8
				// and fires; a drag of length 0.3 gives 0.6, and no shot is raised.
				float impulse = (mEnd - mStart).magnitude * this.mForceMultiplier;
				if (impulse > IMPULSE_THRESHOLD && PlacedShot != null)
				{
					PlacedShot(impulse);
				}
				// Removing itself here gives input back to GameManager, which pushed this receiver
				// on top when the touch began.
				LayerManager.Instance.UnregisterInputReceivable(this);
				break;
		}
		return true;
	}

	private Vector3 GetHitPoint(Vector3 screenPosition)
	{
		Ray collisionRay = Camera.main.ScreenPointToRay(screenPosition);
		float distance;
		if (mCollisionPlane.Raycast(collisionRay, out distance))
		{
			return collisionRay.GetPoint(distance);
		}
		// A ray that misses the plane, for example one parallel to it, yields the origin.
		return Vector3.zero;
	}
	private void OnDestroy()
	{
		ServiceManager.Instance.Remove(this);
	}
	#endregion
}
