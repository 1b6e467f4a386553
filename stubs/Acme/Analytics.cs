// Stand-in for the maker's Acme.Analytics service (not to be had): each event is logged and
// recorded instead of being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Acme.Analytics
{
    public class AnalyticsManager
    {
        /// <summary>The events sent, in order (host-only record).</summary>
        public readonly List<(string Name, Dictionary<string, object> Parameters)> Events =
            new List<(string, Dictionary<string, object>)>();

        public void Event(string name)
        {
            Event(name, new Dictionary<string, object>());
        }

        public void Event(string name, Dictionary<string, object> parameters)
        {
            Events.Add((name, parameters));
            Debug.Log("Analytics: " + name + string.Concat(parameters.Select(p => $" {p.Key}={p.Value}")));
        }
    }
}
