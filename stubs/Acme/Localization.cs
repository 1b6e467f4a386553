// Stand-in for the maker's Acme.Localization (not to be had): strings by key from the project's
// string table (Resources/Localization.json, copied next to the program); a missing key is itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Acme.Localization.Interfaces
{
    public interface ILocalization
    {
        string Get(string key);
    }
}

namespace Acme.Localization
{
    public class LocalizationManager : Interfaces.ILocalization
    {
        private readonly Dictionary<string, string> _strings = JsonSerializer.Deserialize<Dictionary<string, string>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json")));

        public string Get(string key) => _strings.TryGetValue(key, out var value) ? value : key;
    }
}
