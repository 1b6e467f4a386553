using System;
using System.Linq;

using Survival.Controllers;

using UnityEngine;

namespace Survival.Map.MapEvents
{
	/// <summary>
	/// An island event: its price in dublons and the item uids it rewards.
	/// </summary>
	[Serializable]
	public class EventData
	{
		public string   Uid;
		public int      DublonPrice;
		public string[] Rewards;
	}

	/// <summary>
	/// The island events' settings asset: the events and the range of a reward's random amount.
	/// </summary>
	[CreateAssetMenu(menuName = "Map/Events", fileName = "MapEventsSettings")]
	public class MapEventsSettings : ScriptableObject
	{
		public EventData[] Events;
		public int         MinRandomAmount;
		public int         MaxRandomAmount;
	}

	/// <summary>
	/// Island events from the settings; the started one is kept in the player's data.
	/// </summary>
	public class MapEventsManager
	{
		private readonly MapEventsSettings _settings;
		private readonly PlayerManager     _player;
		private readonly System.Random     _random = new System.Random();

		public MapEventsManager(MapEventsSettings settings, PlayerManager player)
		{
			_settings = settings;
			_player   = player;
		}

		public EventData GetEvent(string uid)
		{
			return _settings.Events.First(e => e.Uid == uid);
		}

		public void StartEvent(string uid)
		{
			_player.GetPlayerJson().StartedEvent = uid;
		}

		public bool IsEventStarted()
		{
			return !string.IsNullOrEmpty(_player.GetPlayerJson().StartedEvent);
		}

		public void FinishEvent(string uid)
		{
			var playerJson = _player.GetPlayerJson();
			if (playerJson.StartedEvent == uid) playerJson.StartedEvent = null;
		}

		/// <summary>
		/// A random amount from the settings' range, both ends included.
		/// </summary>
		public int GetRandomAmount()
		{
			return _random.Next(_settings.MinRandomAmount, _settings.MaxRandomAmount + 1);
		}
	}
}
