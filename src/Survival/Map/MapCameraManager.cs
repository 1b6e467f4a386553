/*
 * Moves the map camera by playing timelines on a PlayableDirector: index 0 zooms in and index 1
 * zooms out. Before zooming in, the Dummy is placed at the chosen location. IsPlaying is set when
 * a timeline starts and cleared by a DOTween delayed call after the director's duration, and both
 * zoom methods return early while it is set. The view's zoom button and misclicks, the latter only
 * while the zoom button is active, are re-fired as the ZoomOut signal.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using Zenject;

using DG.Tweening;

namespace Survival.Map
{

	public class MapCameraManager : Acme.Gui.Interfaces.IPanel
	{
		public bool                                             IsPlaying { get; private set; }

		private          Windows.CameraShot                        _currentShot;
		private          bool                                      _zoom;
		private          bool                                      _zoomOutActive;
		private readonly CameraPanel                               _view;
		private readonly PlayableDirector                          _playableDirector;
		private readonly TimelineAsset[]                           _timeLines;
		private readonly Dummy                                     _dummy;
		private readonly Acme.Joys.JoysPlayer                      _joys;
		private readonly MapSignals.ZoomOut                        _zoomOut;
		private readonly MapSignals.Misclick                       _misclick;

		public MapCameraManager(
			CameraPanel             view,
			PlayableDirector        playableDirector,
			TimelineAsset[]         timeLines,
			Dummy                   dummy,
			Acme.Joys.JoysPlayer    joys,
			MapSignals.ZoomOut    zoomOut,
			MapSignals.Misclick     misclick)
		{
			_view               = view;
			_playableDirector   = playableDirector;
			_dummy              = dummy;
			_joys = joys;

			_timeLines   = timeLines;
			_zoomOut     = zoomOut;
			_misclick    = misclick;

			// The view gets the joys player once, at construction.
			_view.Init(_joys);
		}


		public void Listen()
		{
			_misclick.Listen(OnMissClick);
			_view.Listen(OnZoomOut);
		}

		public void Unlisten()
		{
			_view.Unlisten();
			_misclick.Unlisten(OnMissClick);
		}

		public void ZoomIn(ILocation location)
		{
			// Like zooming out, zooming in is refused while a timeline plays.
			if (location == null || IsPlaying) return;
			
			// When the shot is already Close, no timeline plays and the Dummy stays put. Scroll is
			// still disabled and _zoom is still set.
			if (_currentShot != Windows.CameraShot.Close)
			{
				_dummy.SetPosition(location.GetPosition());
				PlayCamera(_timeLines[0]);
				_currentShot = Windows.CameraShot.Close;
			}

			_view.DisableScroll();

			_zoom = true;
		}

		public void ZoomOut()
		{
			// Needs a prior ZoomIn, so calling ZoomOut on an unzoomed map does nothing.
			if (IsPlaying || !_zoom) return;
			
			PlayCamera(_timeLines[1]);
			_currentShot = Windows.CameraShot.Far;

			_view.EnableScroll();

			_zoom = false;
		}

		public void ActiveZoomButton(bool active)
		{
			_zoomOutActive = active;
			_view.ActiveZoomButton(active);
		}

		private void OnMissClick() {
			// Misclicks zoom out only while the zoom button has been activated through
			// ActiveZoomButton.
			if (_zoomOutActive) _zoomOut.Fire();
		}


		private void OnZoomOut()
		{
			_zoomOut.Fire();
		}

		private void PlayCamera(TimelineAsset asset)
		{
			if (!IsPlaying)
			{
				IsPlaying = true;
				// Hold keeps the last frame after the timeline ends, so the camera stays at the
				// final shot.
				_playableDirector.Play(asset, DirectorWrapMode.Hold);
				// Duration is read after Play, so it belongs to the new asset. A second PlayCamera
				// before Hold runs is ignored by the guard above.
				DOVirtual.DelayedCall((float) _playableDirector.duration, Hold);
			}
		}

		private void Hold()
		{
			IsPlaying = false;
		}

		public string Uid => "CameraManager";

		public void Attach(
			Transform parent)
		{
			_view.Attach(parent);
		}

		public void Detach()
		{
			_view.Detach();
		}
	}
}
