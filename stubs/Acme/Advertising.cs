// Stand-in for the maker's Acme.Advertising service (not to be had): an ad's show is logged and
// recorded, and reports the result the caller set (Complete unless set otherwise).
using System;
using System.Collections.Generic;
using Acme.Advertising.Enums;
using UnityEngine;

namespace Acme.Advertising.Enums
{
    public enum Advertise
    {
        EventDouble
    }

    public enum AdvertiseResult
    {
        Complete,
        Skipped
    }
}

namespace Acme.Advertising
{
    public class PaidAdvertise
    {
        /// <summary>The result the next shows report (set by the host).</summary>
        public AdvertiseResult Result = AdvertiseResult.Complete;

        /// <summary>The ads shown, in order (host-only record).</summary>
        public readonly List<Advertise> Shown = new List<Advertise>();

        public void Preload(Advertise advertise)
        {
            Debug.Log("Ad preloaded: " + advertise);
        }

        public void Show(Advertise advertise, Action<AdvertiseResult> onResult)
        {
            Shown.Add(advertise);
            Debug.Log($"Ad shown: {advertise}, {Result}");
            onResult(Result);
        }
    }
}
