// Stand-in for the maker's Acme.Cloud data service (not to be had): key-value data kept in a
// local JSON file in the folder that the setting bound for it names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Acme.Cloud.DataService.Interfaces
{
    public interface IDataService
    {
        bool GetBool(string key, bool defaultValue);
        void SetBool(string key, bool value);
        string GetString(string key);
        void SetString(string key, string value);
    }
}

namespace Acme.Cloud.DataService
{
    public class LocalDataService : Interfaces.IDataService
    {
        private readonly string _file;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public LocalDataService(string folder)
        {
            _file = Path.Combine(folder, "data.json");
            if (File.Exists(_file))
                _values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file));
        }

        public bool GetBool(string key, bool defaultValue) =>
            _values.TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public void SetBool(string key, bool value) => Set(key, value.ToString());

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value : null;

        public void SetString(string key, string value) => Set(key, value);

        private void Set(string key, string value)
        {
            _values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }
}
