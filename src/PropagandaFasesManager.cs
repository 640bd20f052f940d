/*
 * Pushes the campaign advertisement layer when the current level is 13, 18 or 20 (or always in the
 * editor) and the given campaign is still locked, returning true only when the advertisement was
 * shown.
 */
using System.Linq;
using UnityEngine;

public static class PropagandaFasesManager
{
    public static bool TryToShow(Enums.InitialLevelNumberOfCampaign campaign)
    {
        if( NUMBER_OF_LEVELS_TO_SHOW.Contains( Util.GetNumeroFase() ) || Application.isEditor )
        {
            if( CampaignActivationManager.IsUnlocked( campaign ) == false )
            {
                var layer = LayerManager.Instance.AddLayerOnTop( LayerManager.Layers.CampaignAdvertisement, true );
                var propagandaPacoteFases = layer.GetComponent<PropagandaPacoteFases>();
                propagandaPacoteFases.CampaignToAdvertise = campaign;
                return true;
            }
        }

        return false;
    }

    private static readonly int[] NUMBER_OF_LEVELS_TO_SHOW = {13, 18, 20};
}
