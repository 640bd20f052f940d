/*
 * Wires a yes/no prompt: both buttons close the top layer, and Yes also starts the purchase of the
 * "Parabola" product.
 */
using UnityEngine;

public class BuyCompleteTrajectory : IInputReceivable {

    void Start () {
        RegisterButtonAction("BtnYes", (gameobject) => { }, (gameobject) => {
            LayerManager.Instance.RemoveTopLayer();
            PurchaseManager.Instance.PurchaseProduct("Parabola");
        });
        RegisterButtonAction("BtnNo", (gameobject) => { }, (gameobject) => {
            LayerManager.Instance.RemoveTopLayer();
        });
    }
}
