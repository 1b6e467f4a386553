using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels
{
    /// <summary>
    /// Reward window: a slot per reward with its icon and amount, the player's dublons, and the
    /// take and double buttons.
    /// </summary>
    public class UIRewardView : AbstractWindowPrefab
    {
        [SerializeField] private Text[] _icons;
        [SerializeField] private Text[] _amounts;
        [SerializeField] private Text _dublon;
        [SerializeField] private UISimpleButton _take;
        [SerializeField] private UISimpleButton _double;

        public void SetReward(int index, string icon, string amount)
        {
            _icons[index].text = icon;
            _amounts[index].text = amount;
        }

        public void SetDublon(int value)
        {
            _dublon.text = value.ToString();
        }

        public void Listen(Action onTake, Action onDouble)
        {
            _take.Listen(onTake);
            _double.Listen(onDouble);
        }

        public override void Unlisten()
        {
            _take.Unlisten();
            _double.Unlisten();
        }
    }
}
