/*
 * Base popup view with close, cancel and ok buttons. On Start it moves under the HUD controller's
 * transform when one exists, then becomes the last sibling. Listen pauses through the Pause signal
 * and binds the actions, and Unlisten unpauses and unbinds all three buttons. The two calls must
 * therefore be paired, or the game stays paused.
 */
using System;
using Acme.Gui;
using Acme.Gui.Abstractions;
using Survival.Signals;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Zenject;

namespace Survival.Views.UIView
{
    public class UIPopupWindow2Buttons : AbstractWindowPrefab
    {
        [SerializeField] protected UISimpleButton _close;
        [SerializeField] protected UISimpleButton _cancel;
        [SerializeField] protected UISimpleButton _ok;
        [Inject] private Pause _pause;

        private void Start()
        {
            var hudController = FindObjectOfType<UIHudController>();
            if (hudController != null)
            {
                transform.parent = hudController.transform;
            }
            // As the last sibling, the popup draws above the other UI elements under the same
            // parent.
            transform.SetAsLastSibling();
        }

        public virtual void Listen(Action onClose, Action onCancel, Action onOk)
        {
            _pause.Fire(true);
            _close.Listen(onClose);
            ListenClose(onClose);
            _cancel.Listen(onCancel);
            _ok.Listen(onOk);
        }

        public override void Unlisten()
        {
            _pause.Fire(false);
            _close.Unlisten();
            _cancel.Unlisten();
            _ok.Unlisten();
        }
    }
}
