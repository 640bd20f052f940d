using UnityEngine;

/// <summary>
/// A level's button in the level list: its number, and the level's state as the sprite frame.
/// </summary>
public class LevelBadge : MonoBehaviour
{
	#region Attributes
	private uint mNumeroFase;
	#endregion

	#region Properties
	/// <summary>
	/// A locked level's badge takes no press.
	/// </summary>
	public uint NumeroFase
	{
		get { return this.mNumeroFase; }
		set
		{
			this.mNumeroFase = value;
			tk2dTextMesh textMesh = this.GetComponentInChildren<tk2dTextMesh>();
			textMesh.text = value.ToString();
			textMesh.Commit();
			Enums.LevelStates state = GameData.GetInstance().GetLevelState((int)value);
			this.GetComponentInChildren<tk2dBaseSprite>().SetSprite((int)state);
			this.GetComponent<Collider>().enabled = state != Enums.LevelStates.Locked;
		}
	}
	#endregion
}
