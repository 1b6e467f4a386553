/*
 * Resolves ILocation instances from the Zenject container by id and appends each one to a list,
 * which GetLocations returns by reference. Dummy only moves itself to a given position; the camera
 * manager places it at a location before zooming in.
 */
using System.Collections.Generic;

using UnityEngine;

using Zenject;

namespace Survival.Map
{
	public class LocationFactory
	{
		private readonly           DiContainer       _container;
		private readonly           List<ILocation>   _locations = new List<ILocation>();
		
		[Inject]
		public LocationFactory(DiContainer container)
		{
			_container = container;
		}

		public List<ILocation> GetLocations()
		{
			return _locations;
		}

		public ILocation Create(string uid)
		{
			// Every call appends, so calling Create twice with one uid leaves two entries.
			var location = _container.ResolveId<ILocation>(uid);
			_locations.Add(location);
			return location;
		}
	}

	public class Dummy : MonoBehaviour
	{
		public void SetPosition(Vector3 position)
		{
			transform.position = position;
		}
	}
}
