/*
 * Map location "Raft" that forwards panel calls to the LocationView bound under "Raft". Its button
 * sends the map time and play-button analytics, fires the splash window's open-signal and then
 * loads the "Game" scene. The nested Transitions gets the splash open-signal once, from the
 * WindowsController.
 */
using Acme.Gui.Interfaces;

using UnityEngine;

using Zenject;
using Survival.Windows;

namespace Survival.Map
{
	public class RaftLocationController : ILocation, IPanel
	{
		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<SplashGameManager> Splash;

			[Inject]
			public Transitions(Acme.Gui.Controllers.WindowsController windows)
			{
				Splash = windows.Window<SplashGameManager>();
			}
		}

		private readonly LocationView               _view;
		private readonly LoadLevelManager.LevelManager _levelManager;
		private readonly Acme.Analytics.AnalyticsManager _analitics;
		private readonly Transitions _transitions;

		public RaftLocationController([Inject(Id = "Raft")] LocationView view, LoadLevelManager.LevelManager levelManager, Acme.Analytics.AnalyticsManager analitics, Transitions transitions)
		{
			_view = view;
			_levelManager = levelManager;
			_analitics = analitics;
			_transitions = transitions;
		}

		public string Uid => "Raft";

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
			// Closing the time measurement returns the value sent as "Time".
			string value = Other.TimeManager.CloseWindow();
			_analitics.Event("window.look.Map", new System.Collections.Generic.Dictionary<string, object>
			{
				{ "Time", value }
			});

			_analitics.Event("game.session.start.playbutton");

			// The splash open-signal fires before LoadScene, after both analytics events.
			_transitions.Splash.Fire();
			_levelManager.LoadScene("Game");
		}

		public void SetState(bool state)
		{
			_view.SetState(state);
		}
	}
}
