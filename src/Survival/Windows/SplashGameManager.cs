using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// Splash shown over the map while the game scene loads.
    /// </summary>
    public class SplashGameManager : AbstractWindowManager, IPopUp
    {
        public SplashGameManager(UISplashView view) : base(view)
        {
        }

        public override void Listen()
        {
        }
    }
}
