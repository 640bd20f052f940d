/*
 * Tutorial popup. Awake makes the OK button remove this layer. SetTipoTutorial shows the
 * background that matches the tutorial type.
 */
using UnityEngine;

public class TutorialPopup : IInputReceivable {

    #region Private attributes
    [SerializeField] private GameObject[] _fundosTutorial;
    [SerializeField] private GameObject _botaoOk;
    #endregion
	
	#region Private Methods
    private void Awake()
    {
        this.RegisterButtonAction(_botaoOk.name, delegate(GameObject gameobject) {}, delegate(GameObject gameobject) 
		{
			LayerManager.Instance.RemoveLayer(this.gameObject);
		});
    }
	#endregion
	#region Public Methods
	public void SetTipoTutorial(Enums.TipoTutorial tipoTutorial)
	{
		// Indexes by the enum value minus one, so value 1 shows the first background.
		this._fundosTutorial[((int)tipoTutorial)-1].SetActive(true);
	}
	#endregion
}
