using Acme.Gui.Abstractions;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Loading splash; it has no buttons.
    /// </summary>
    public class UISplashView : AbstractWindowPrefab
    {
        public override void Unlisten()
        {
        }
    }
}
