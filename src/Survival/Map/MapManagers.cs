/*
 * Holds the map-screen managers. AnnounceManager keeps an open-signal for the updates announcement
 * window. EventPanelManager shows the selected map event, charges its dublon price from the player
 * data to start it, and opens the reward window with the event uid. EventRewardManager, opened
 * with that uid, rolls one amount per reward item capped by stack size. It can double the amounts
 * after a completed rewarded video, then puts them into a stack container, finishes the event,
 * saves the player and fires back. IslandsManager looks up location panels by uid.
 */
using System.Collections.Generic;
using System.Linq;

using Acme.Cloud.DataService.Interfaces;

using Survival.Controllers;

using UnityEngine;

using Zenject;

namespace Survival.Map
{
    public class AnnounceManager
    {
        private readonly  IDataService          _dataService;
        private readonly  Transitions           _transitions;
        private readonly  MapSignals.ZoomIn     _zoomIn;
        private              bool             _anounceOpened;

        public AnnounceManager(IDataService dataService, Transitions transitions)
        {
            _dataService =  dataService;
            _transitions =  transitions;
        }

		/// <summary>
		/// The open-signal is obtained once, when Transitions is constructed from the
		/// WindowsController.
		/// </summary>
		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<Windows.UpdatesAnnounceManager> Announce;

			[Inject]
			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				Announce             = window.Window<Windows.UpdatesAnnounceManager>();
			}
		}

        public void Initialize()
        {
        }

        private void Anounce()
        {
            _transitions.Announce.Fire();
        }
    }

	public class EventPanelManager : Acme.Gui.Interfaces.IPanel
	{
		private          MapEvents.EventData            _active;

		private readonly EventPanel                     _view;
		private readonly Transitions                    _transitions;
		private readonly MapEvents.MapEventsManager      _events;
		private readonly PlayerManager                   _player;
		private readonly Acme.Localization.Interfaces.ILocalization _localization;
		private readonly Acme.Analytics.AnalyticsManager _analyticsManager;

		public EventPanelManager(EventPanel              view,
		                         Transitions             transitions,
		                         MapEvents.MapEventsManager events,
		                         PlayerManager           player,
		                         Acme.Localization.Interfaces.ILocalization localization,
		                         Acme.Analytics.AnalyticsManager analyticsManager)
		{
			_view           = view;
			_transitions    = transitions;
			_events         = events;
			_player         = player;
			_localization   = localization;
			_analyticsManager = analyticsManager;
		}

		public string Uid        => "EventPanel";


		public void Attach(UnityEngine.Transform parent)
		{
			_view.Attach(parent);
		}

		public void Detach()
		{
			_view.Detach();
		}

		public void Listen()
		{
			_view.Listen(OnStartEvent, OnGetReward);
		}

		public void Unlisten()
		{
			_view.Unlisten();
		}

		/// <summary>
		/// If the lookup returns null, Refresh does nothing and the panel keeps its previous
		/// content.
		/// </summary>
		public void Open(string value)
		{
			_active = _events.GetEvent(value);

			Refresh();
		}

		public void Hide()
		{
			_view.Hide();
		}

		private void OnStartEvent()
		{
			var playerJson = _player.GetPlayerJson();

			// The comparison is strict, so an equal balance is allowed. Dublon 10 at price 10
			// leaves 0, while Dublon 5 at price 10 returns without change.
			if (playerJson.Dublon < _active.DublonPrice) return;

			// The deduction changes the in-memory player data only; this method calls no Save, but
			// EventRewardManager.OnTake later saves the player.
			playerJson.Dublon -= _active.DublonPrice;

			// The event starts before Refresh so the view's start flag reflects the running event.
			_events.StartEvent(_active.Uid);
			_view.SetDublon(playerJson.Dublon);

			Refresh();

			_analyticsManager.Event("map.islands.start", new System.Collections.Generic.Dictionary<string, object> { { "name", _active.Uid } });
		}

		private void OnGetReward()
		{
			// The uid travels as the open argument and reaches EventRewardManager.Open.
			_transitions.EventReward.Fire(_active.Uid);
		}

		private void Refresh()
		{
			if (_active == null) return;

			// IsEventStarted takes no event id, so the start action stays disabled while it
			// reports true.
			_view.SetEvent(_localization.Get($"{_active.Uid}.Name"), _localization.Get($"{_active.Uid}.Description"), _events.GetEvent(_active.Uid), !_events.IsEventStarted());
			// New players are shown 0 instead of reading the player data.
			_view.SetDublon(_player.IsNewPlayer ? 0 : _player.GetPlayerJson().Dublon);
		}

		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<EventRewardManager, string> EventReward;

			[Inject]
			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				EventReward       = window.Window<EventRewardManager, string>();
			}
		}
	}

	public class EventRewardManager : Acme.Gui.Abstractions.AbstractWindowManager, Acme.Gui.Interfaces.IOpen<string>
	{
		/// <summary>
		/// Set by Open and read by Listen, so Open must run before Listen.
		/// </summary>
		private MapEvents.EventData               _currentEvent;
		private List<Things.Models.Ingredient>    _rewards = new List<Things.Models.Ingredient>();

		private readonly Views.UIPanels.UIRewardView     _view;

		private readonly MapEvents.MapEventsManager      _eventsManager;
		private readonly PlayerManager           _playerManager;

		private readonly Acme.Advertising.PaidAdvertise  _videoProvider;
		private readonly Acme.Analytics.AnalyticsManager _analytics;
		private readonly Things.Models.Items             _itemsDb;
		private readonly Containers.Controllers.StackContainer _container;
		private readonly Acme.Gui.Signals.OnBack         _onBack;
		private readonly Acme.Analytics.AnalyticsManager _analyticsManager;

		public EventRewardManager(Views.UIPanels.UIRewardView view,
		                          MapEvents.MapEventsManager eventsManager,
		                          PlayerManager  playerManager,
		                          Acme.Advertising.PaidAdvertise 	videoProvider,
		                          Acme.Analytics.AnalyticsManager analytics,
		                          Things.Models.Items itemsDB,
		                          Containers.Controllers.StackContainer container,
		                          Acme.Gui.Signals.OnBack onBack,
		                          Acme.Analytics.AnalyticsManager analyticsManager) : base(view)
		{
			_eventsManager      = eventsManager;
			_playerManager      = playerManager;

			_videoProvider      = videoProvider;
			_analytics          = analytics;
			_itemsDb            = itemsDB;
			_container          = container;
			_onBack             = onBack;
			_analyticsManager   = analyticsManager;

			_view = view;

			// The rewarded video is preloaded when the manager is constructed, before any double
			// request.
			_videoProvider.Preload(Acme.Advertising.Enums.Advertise.EventDouble);
		}

		public override void Listen()
		{
			// The list is rebuilt on every Listen, so reopening the window rolls new amounts.
			_rewards.Clear();
			int index = 0;

			foreach (var reward in _currentEvent.Rewards) {
				var item = _itemsDb.Get(reward);
				
				// Example: a random amount of 4 with StackSize 3 gives min(5, 3) = 3.
				int count = 1 + _eventsManager.GetRandomAmount();
				count = Mathf.Min(count, item.StackSize);

				_rewards.Add(new Things.Models.Ingredient
				{
					Thing      = new Things.Models.ThingType(reward),
					Item   = item,
					Amount = count
				});

				// View slots follow the order of the event's Rewards.
				_view.SetReward(index++, item.Icon, count.ToString());
			}

			_view.Listen(OnTake, OnDouble);
			_view.SetDublon(_playerManager.GetPlayerJson().Dublon);
		}

		public override void Unlisten()
		{
			_view.Unlisten();
		}

		private void OnDouble()
		{
			_videoProvider.Show(Acme.Advertising.Enums.Advertise.EventDouble, OnVideoComplete);
		}

		private void OnVideoComplete(Acme.Advertising.Enums.AdvertiseResult result)
		{
			// Any result other than Complete leaves the rewards unchanged and gives nothing.
			if (result != Acme.Advertising.Enums.AdvertiseResult.Complete) return;

			int index = 0;

			foreach (var reward in _rewards) {
				// The doubled amount is capped again: with StackSize 5, an amount of 2 becomes 4
				// and an amount of 3 becomes 5.
				reward.Amount = Mathf.Min(reward.Amount * 2, reward.Item.StackSize);
				_view.SetReward(index++, reward.Item.Icon, reward.Amount.ToString());
			}

			_analyticsManager.Event("map.islands.double");

			// After doubling, the rewards are granted at once through the same path as the take
			// button.
			OnTake();
		}

		private void OnTake()
		{
			foreach (var reward in _rewards) {
				// Items go into the container before the event is finished and the player is
				// saved. Back fires last.
				_container.Put(reward.Thing, reward.Amount);
			}

			_eventsManager.FinishEvent(_currentEvent.Uid);
			_playerManager.Save();

			_analyticsManager.Event("map.islands.done", new System.Collections.Generic.Dictionary<string, object> { { "name", _currentEvent.Uid } });

			_onBack.Fire();
		}

		public void Open(string value)
		{
			_currentEvent = _eventsManager.GetEvent(value);
		}
	}

	public class IslandsManager : Acme.Gui.Interfaces.IPanel
	{
		private                  Windows.CameraShot                _currentShot;
		private readonly           UnityEngine.Timeline.TimelineAsset[] _timelineAssets;
		private readonly           UnityEngine.Playables.PlayableDirector          _playableDirector;
		private readonly          MapSignals.ZoomIn                _zoomIn;
		private readonly          Dummy                            _dummy;
		private readonly          PlayerManager                    _playerManager;
		private readonly          Acme.Joys.JoysPlayer             _joys;
		private readonly          MarkerManager                    _locations; 
		private             readonly  List<ILocation>                  _panels = new List<ILocation>();


		public string Uid { get; private set; }



		public void Attach(
			UnityEngine.Transform parent)
		{
		}

		public void Detach()
		{
		}

		public void Listen()
		{
		}

		public void Unlisten()
		{
		}

		private ILocation Find(string search)
		{
			// Single throws when zero or more than one panel has the uid.
			return _panels.Single(x => x.Uid == search);
		}
	}
}
