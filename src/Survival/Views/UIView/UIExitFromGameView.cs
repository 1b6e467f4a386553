/*
 * Exit-confirmation popup view. It binds the close, cancel and ok buttons to the given actions,
 * brings itself to the front, and offers QuitGame to close the application.
 */
using System;

using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    public class UIExitFromGameView : UIPopupWindow2Buttons
    {
        [SerializeField] private GameObject _main;
        [SerializeField] private GameObject _crossPromoMain;
        [SerializeField] private Image _imageCrossPromo;


        /// <summary>
        /// Unlike the base Listen, this override neither fires the pause signal nor calls
        /// ListenClose.
        /// </summary>
        public override void Listen(Action onClose, Action onCancel, Action onOk)
        {
            _close.Listen(onClose);
            _cancel.Listen(onCancel);
            _ok.Listen(onOk);
            transform.SetAsLastSibling();
        }

        public void QuitGame()
        {
            Application.Quit();
        }
    }
}
