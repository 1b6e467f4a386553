/*
 * Wraps the map camera panel's scroll rect and zoom-out button. It reparents the panel, turns
 * scrolling on and off, shows or hides the zoom button, and routes that button's click to one
 * listener.
 */
using System;

using Survival.Widgets.UI.Button;

using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
	/// <summary>
	/// The map camera's panel: the map scroll and the zoom-out button.
	/// </summary>
	public class CameraPanel : MonoBehaviour
	{
		[SerializeField] private ScrollRect     _scroll;
		[SerializeField] private UISimpleButton _zoomOut;

		/// <summary>
		/// Stored by Init only; nothing else in the panel reads it.
		/// </summary>
		private Acme.Joys.JoysPlayer _joys;

		public void Init(Acme.Joys.JoysPlayer joys)
		{
			_joys = joys;
		}

		public void Attach(Transform parent)
		{
			transform.parent = parent;
		}

		public void Detach()
		{
			transform.parent = null;
		}

		public void Listen(Action onZoomOut)
		{
			_zoomOut.Listen(onZoomOut);
		}

		public void Unlisten()
		{
			_zoomOut.Unlisten();
		}

		public void DisableScroll()
		{
			_scroll.enabled = false;
		}

		public void EnableScroll()
		{
			_scroll.enabled = true;
		}

		/// <summary>
		/// Hiding the button keeps its listener, so it works again once shown.
		/// </summary>
		public void ActiveZoomButton(bool active)
		{
			_zoomOut.gameObject.SetActive(active);
		}
	}
}
