/*
 * Map location "BoatIsland" that forwards attach, listen, position and state calls to the
 * LocationView bound under the same id. Its button handler is empty, so Listen registers a handler
 * that does nothing.
 */
using Acme.Gui.Interfaces;

using UnityEngine;

using Zenject;
using Survival.Windows;

namespace Survival.Map
{
	public class BoatLocationController : ILocation, IPanel
	{
		private readonly LocationView _view;

		public BoatLocationController([Inject(Id = "BoatIsland")] LocationView view)
		{
			_view = view;
		}

		public string Uid => "BoatIsland";

		public void Attach(Transform parent)
		{
			_view.Attach(parent);
		}

		public void Detach()
		{
			_view.Detach();
		}

		public void Listen()
		{
			_view.Listen(OnButton);
		}

		public void Unlisten()
		{
			_view.Unlisten();
		}

		public Vector3 GetPosition()
		{
			return _view.GetPosition();
		}

		public void SetState(bool state)
		{
			_view.SetState(state);
		}

		public void OnButton()
		{
		}
	}
}
