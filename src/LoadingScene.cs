using UnityEngine;

/// <summary>
/// Script of the "Loading" scene, which every Util.LoadScene passes through: it loads the scene
/// that was asked for.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	private void Start()
	{
		Application.LoadLevel(Constantes.GetSceneToLoad());
	}
}
