using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// Button whose click runs the one action listened to it.
    /// </summary>
    public class UISimpleButton : MonoBehaviour, IPointerClickHandler
    {
        private Action _action;

        public void Listen(Action action)
        {
            _action = action;
        }

        public void Unlisten()
        {
            _action = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _action?.Invoke();
        }
    }
}
