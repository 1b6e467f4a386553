using System;

using Survival.Widgets.UI.Button;

using UnityEngine;

namespace Survival.Map
{
	/// <summary>
	/// A location on the map: its tap button; the state shows or hides the button.
	/// </summary>
	public class LocationView : MonoBehaviour
	{
		[SerializeField] private UISimpleButton _button;

		public void Attach(Transform parent)
		{
			transform.parent = parent;
		}

		public void Detach()
		{
			transform.parent = null;
		}

		public void Listen(Action onButton)
		{
			_button.Listen(onButton);
		}

		public void Unlisten()
		{
			_button.Unlisten();
		}

		public Vector3 GetPosition()
		{
			return transform.position;
		}

		public void SetState(bool state)
		{
			_button.gameObject.SetActive(state);
		}
	}
}
