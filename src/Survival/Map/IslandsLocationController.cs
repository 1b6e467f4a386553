/*
 * Map location "Islands" that forwards attach, listen, position and state calls to the
 * LocationView bound under the same id. Its button handler is empty, so pressing the button has no
 * effect here.
 */
using Acme.Gui.Interfaces;

using UnityEngine;

using Zenject;
using Survival.Windows;

namespace Survival.Map
{
	public class IslandsLocationController : ILocation, IPanel
	{
		private readonly LocationView               _view;

		public IslandsLocationController([Inject(Id = "Islands")] LocationView view)
		{
			_view = view;
		}

		public string Uid => "Islands";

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

		public void OnButton()
		{
		}

		public void SetState(bool state)
		{
			_view.SetState(state);
		}
	}
}
