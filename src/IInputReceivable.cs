using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen that takes touches: its buttons are descendants found by name.
/// </summary>
public abstract class IInputReceivable : MonoBehaviour
{
	#region Constants
	private const float MAX_RAYCAST_DISTANCE = 100f;
	#endregion

	#region Attributes
	private Dictionary<GameObject, Action<GameObject>[]> mButtonActions = new Dictionary<GameObject, Action<GameObject>[]>();
	#endregion

	#region Methods - Public
	/// <summary>
	/// A touch that begins on an active button calls its press action, one that ends on it its
	/// release action. Returns whether a button took the touch.
	/// </summary>
	public virtual bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		foreach (KeyValuePair<GameObject, Action<GameObject>[]> button in new List<KeyValuePair<GameObject, Action<GameObject>[]>>(this.mButtonActions))
		{
			Collider buttonCollider = button.Key == null ? null : button.Key.GetComponent<Collider>();
			RaycastHit hit;
			if (buttonCollider != null && buttonCollider.enabled && button.Key.activeInHierarchy
				&& buttonCollider.Raycast(ray, out hit, MAX_RAYCAST_DISTANCE))
			{
				if (touchPhase == InputManager.TouchPhases.Began)
				{
					button.Value[0](button.Key);
				}
				else if (touchPhase == InputManager.TouchPhases.Ended)
				{
					button.Value[1](button.Key);
				}
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Methods - Protected
	/// <summary>
	/// The button is this object's descendant of that name, inactive ones included.
	/// </summary>
	protected void RegisterButtonAction(string buttonName, Action<GameObject> onPress, Action<GameObject> onRelease)
	{
		foreach (Transform child in this.GetComponentsInChildren<Transform>(true))
		{
			if (child.name == buttonName && child != this.transform)
			{
				this.mButtonActions[child.gameObject] = new Action<GameObject>[] { onPress, onRelease };
				return;
			}
		}
		Debug.LogError("IInputReceivable - no button " + buttonName + " in " + this.name);
	}
	#endregion
}
