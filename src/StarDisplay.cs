using UnityEngine;

/// <summary>
/// Empty component; it does nothing at present.
/// </summary>
public class StarDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
