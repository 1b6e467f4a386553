/*
 * Controls the exit-confirmation window. Showing it pauses the game. The close and cancel buttons
 * both unpause and fire OnBack, while the ok button saves the player and then quits the
 * application.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Controllers;
using Survival.Signals;
using Acme.Gui.Signals;
using Survival.Views.UIView;

namespace Survival.Windows
{
    public class ExitFromGameManager : AbstractWindowManager, IPopUp
    {
        private readonly UIExitFromGameView _view;
        private readonly PlayerManager _playerManager;
        private readonly OnBack _onBack;
        private readonly Pause _pause;

        public ExitFromGameManager(UIExitFromGameView view, PlayerManager playerManager, OnBack onBack, Pause pause) : base(view)
        {
            _view = view;
            _playerManager = playerManager;
            _onBack = onBack;
            _pause = pause;
        }

        public override void Listen()
        {
            _view.Listen(OnClose, OnClose, OnBack);
        }

        public override void Show()
        {
            // The pause is fired here because the view's Listen override does not fire it.
            base.Show();
            _pause.Fire(true);
        }

        private void OnClose()
        {
            _pause.Fire(false);
            _onBack.Fire();
        }

        private void OnBack()
        {
            // The save has to run first, because QuitGame ends the application.
            _playerManager.Save();
            _view.QuitGame();
        }
    }
}
