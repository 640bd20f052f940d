using UnityEngine;

/// <summary>
/// Turns the pointer into touch phases each frame and hands them to the LayerManager.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum TouchPhases
	{
		Began,
		Moved,
		Ended
	}

	#region Attributes
	private Vector3 mLastPosition;
	#endregion

	#region Methods - Private
	private void Update()
	{
		Vector3 position = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			LayerManager.Instance.HandleTouch(position, TouchPhases.Began);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			LayerManager.Instance.HandleTouch(position, TouchPhases.Ended);
		}
		else if (Input.GetMouseButton(0) && position != this.mLastPosition)
		{
			LayerManager.Instance.HandleTouch(position, TouchPhases.Moved);
		}
		this.mLastPosition = position;
	}
	#endregion
}
