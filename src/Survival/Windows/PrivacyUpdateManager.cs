/*
 * Decides at startup whether to show the privacy-update window and handles its two buttons.
 * Initialize shows the window, pausing the game and firing its open signal, when a pending flag is
 * stored. It also shows it when a stored save version differs from the running one and parses as
 * 1.6 or lower. Accepting clears the flag, stores the running version, fires OnBack and unpauses.
 * The more button opens the terms link.
 */
using System;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Signals;
using Survival.Views.UIView;
using UnityEngine;
using Zenject;

namespace Survival.Windows
{
    public class PrivacyUpdateManager : AbstractWindowManager, IInitializable
    {
        private readonly UIPrivacyUpdateView _view;
        private readonly IDataService _dataService;
        private readonly OnBack _onBack;
        private readonly Transitions _transitions;
        private readonly Pause _onPause;
        private const string Link = "http://terms-host.example/terms.php";

        public PrivacyUpdateManager(UIPrivacyUpdateView view, OnBack onBack, Transitions transitions,
            IDataService dataService, Pause onPause) : base(view)
        {
            _view = view;
            _dataService = dataService;
            _onBack = onBack;
            _transitions = transitions;
            _onPause = onPause;
        }

        public override void Listen()
        {
            _view.Listen(OnAccept, OnMore);
        }

        private void OnAccept()
        {
            _dataService.SetBool("ShowPrivacyWindow", false);
            _dataService.SetString("Save.Version", Application.version);
            _onBack.Fire();
            _onPause.Fire(false);
        }

        private void OnMore()
        {
            Application.OpenURL(Link);
        }

        public void Initialize()
        {
            var show = _dataService.GetBool("ShowPrivacyWindow", false);
            var saveVersion = _dataService.GetString("Save.Version");
            var nowVersion = Application.version;
            // && binds tighter than ||, so the stored flag alone is enough. Without it, a saved
            // version of 1.6 under any other running version shows the window, while a saved
            // version above 1.6 does not.
            if (show || !string.IsNullOrEmpty(saveVersion) && !saveVersion.Equals(nowVersion) &&
                Version.TryParse(saveVersion, out var saved) && saved <= new Version(1, 6))
            {
                // The flag is saved before showing, so the window comes back on every launch until
                // accepted.
                _dataService.SetBool("ShowPrivacyWindow", true);
                _onPause.Fire(true);
                _transitions.Privacy.Fire();
            }
        }

        /// <summary>
        /// Holds the open signal the windows controller provides for this window type.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<PrivacyUpdateManager> Privacy;

            public Transitions(WindowsController window)
            {
                Privacy = window.Window<PrivacyUpdateManager>();
            }
        }
    }
}
