using Zenject;

namespace Survival.Map
{
	/// <summary>
	/// Signals of the map camera.
	/// </summary>
	public class MapSignals
	{
		public class ZoomIn : Signal<ILocation, ZoomIn>
		{
		}

		public class ZoomOut : Signal<ZoomOut>
		{
		}

		/// <summary>
		/// A tap on the map that hit no location.
		/// </summary>
		public class Misclick : Signal<Misclick>
		{
		}
	}
}
