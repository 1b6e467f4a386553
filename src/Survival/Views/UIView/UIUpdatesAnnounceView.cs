using Acme.Gui.Abstractions;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Update announcement popup.
    /// </summary>
    public class UIUpdatesAnnounceView : AbstractWindowPrefab
    {
        public override void Unlisten()
        {
        }
    }
}
