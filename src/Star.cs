/*
 * Places a star marker along x in proportion to a percentage.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
	#region Methods - Private
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void SetPosition(float percentage)
	{
		// Example: 0 maps to -1.05 and 100 maps to 1.10.
		float newX = percentage * 2.15f / 100 - 1.05f;
		transform.position = new Vector3(newX, transform.position.y, transform.position.z);
	}
	#endregion
}
