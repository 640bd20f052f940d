using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class GetLevel : MonoBehaviour {
	
	tk2dTextMesh textMesh;

	void Start () {
		textMesh = GetComponent<tk2dTextMesh>();
		// Assumes the scene name starts with "Level". "Level7" shows "LEVEL 7".
		textMesh.text = "LEVEL " + Application.loadedLevelName.Remove(0, "Level".Length);
		textMesh.Commit();
	}
}
