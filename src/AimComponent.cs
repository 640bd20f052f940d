/*
 * Abstract aim preview holding a start and an end point. Each Draw overload updates the points and
 * then calls the subclass's OnDraw.
 */
using UnityEngine;

public abstract class AimComponent : ScriptableObject
{
	public abstract bool Visible { get; set; }
	#region Properties
	public Vector3 Start { get; private set; }
	public Vector3 End { get; private set; }
	#endregion

	#region Methods - Private
	protected abstract void OnDraw();
	#endregion

	#region Methods - Public
	public void Draw(Vector3 start, Vector3 end, Vector3 offset)
	{
		// Both points move by the same offset, so the drag vector End - Start is unchanged.
		this.Start = start + offset;
		this.End = end + offset;
		OnDraw();
	}

	public void Draw(Vector3 start, Vector3 end)
	{
		this.Start = start;
		this.End = end;
		OnDraw();
	}

	public void Draw(Vector3 end)
	{
		// Start keeps whatever an earlier call set.
		this.End = end;
		OnDraw();
	}
	#endregion
}
