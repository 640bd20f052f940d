namespace peldador.Ads
{
	/// <summary>
	/// Marks an ad network.
	/// </summary>
	public interface INetwork
	{
	}
}
