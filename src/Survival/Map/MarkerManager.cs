namespace Survival.Map
{
	/// <summary>
	/// The markers of the map's locations.
	/// </summary>
	public class MarkerManager
	{
	}
}
