/*
 * Announces a game update in a popup window built on AbstractWindowManager around its announce
 * view.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Survival.Views.UIView;

namespace Survival.Windows
{
    /// <summary>
    /// Popup announcing a game update.
    /// </summary>
    public class UpdatesAnnounceManager : AbstractWindowManager, IPopUp
    {
        public UpdatesAnnounceManager(UIUpdatesAnnounceView view) : base(view)
        {
        }

        /// <summary>
        /// Empty because the announce view has no buttons to listen to.
        /// </summary>
        public override void Listen()
        {
        }
    }
}
