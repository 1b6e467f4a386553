using System.Collections.Generic;
using System.Text.Json;
using Acme.Cloud.DataService.Interfaces;

namespace Survival.Controllers
{
    /// <summary>
    /// The player's saved data.
    /// </summary>
    public class PlayerJson
    {
        public int Dublon;
        public string StartedEvent;
        public Dictionary<string, int> Stacks = new Dictionary<string, int>();
    }

    /// <summary>
    /// Loads the player's data from the data service and saves it back; a player with no saved data
    /// is new.
    /// </summary>
    public class PlayerManager
    {
        private const string Key = "Player";
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        private readonly IDataService _dataService;
        private readonly PlayerJson _player;

        public PlayerManager(IDataService dataService)
        {
            _dataService = dataService;
            var saved = _dataService.GetString(Key);
            IsNewPlayer = string.IsNullOrEmpty(saved);
            _player = IsNewPlayer ? new PlayerJson() : JsonSerializer.Deserialize<PlayerJson>(saved, Options);
        }

        public bool IsNewPlayer { get; private set; }

        public PlayerJson GetPlayerJson()
        {
            return _player;
        }

        public void Save()
        {
            _dataService.SetString(Key, JsonSerializer.Serialize(_player, Options));
            IsNewPlayer = false;
        }
    }
}
