/*
 * Empty component that serves only as a marker, which HUD finds by type.
 */
using UnityEngine;

public class BlankButton : MonoBehaviour {

	void Start () {

	}
	
	void Update()
    {
	}
}
