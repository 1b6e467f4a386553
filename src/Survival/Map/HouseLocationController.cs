/*
 * Map location "House" that forwards panel calls to the LocationView bound under "House". When its
 * button is pressed, it closes the map time measurement, sends that value and a play-button
 * analytics event, then loads the "Game" scene.
 */
using Acme.Gui.Interfaces;

using UnityEngine;

using Zenject;
using Survival.Windows;

namespace Survival.Map
{
	public class HouseLocationController : ILocation, IPanel
	{
		private readonly LocationView               _view;
		private readonly LoadLevelManager.LevelManager _levelManager;
		private readonly Acme.Analytics.AnalyticsManager _analitics;

		public HouseLocationController([Inject(Id = "House")] LocationView view, 
			LoadLevelManager.LevelManager levelManager, 
			Acme.Analytics.AnalyticsManager analitics)
		{
			_view = view;
			_levelManager = levelManager;
			_analitics = analitics;
		}

		public string Uid => "House";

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
			// The string returned by CloseWindow is sent as the "Time" parameter. Both events are
			// sent before LoadScene is called.
			string value = Other.TimeManager.CloseWindow();
			_analitics.Event("window.look.Map", new System.Collections.Generic.Dictionary<string, object>
			{
				{ "Time", value }
			});
			_analitics.Event("game.session.start.playbutton");
			_levelManager.LoadScene("Game");
		}

		public void SetState(bool state)
		{
			_view.SetState(state);
		}
	}
}
