using System;

using Survival.Widgets.UI.Button;

using UnityEngine;
using UnityEngine.UI;

namespace Survival.Map
{
	/// <summary>
	/// The island event's panel: its name, description and price, the player's dublons, and the
	/// start and reward buttons; the start button shows only while the event may start.
	/// </summary>
	public class EventPanel : MonoBehaviour
	{
		[SerializeField] private Text           _name;
		[SerializeField] private Text           _description;
		[SerializeField] private Text           _price;
		[SerializeField] private Text           _dublon;
		[SerializeField] private UISimpleButton _start;
		[SerializeField] private UISimpleButton _reward;

		public void Attach(Transform parent)
		{
			transform.parent = parent;
		}

		public void Detach()
		{
			transform.parent = null;
		}

		public void Listen(Action onStart, Action onReward)
		{
			_start.Listen(onStart);
			_reward.Listen(onReward);
		}

		public void Unlisten()
		{
			_start.Unlisten();
			_reward.Unlisten();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetEvent(string name, string description, MapEvents.EventData data, bool canStart)
		{
			gameObject.SetActive(true);
			_name.text        = name;
			_description.text = description;
			_price.text       = data.DublonPrice.ToString();
			_start.gameObject.SetActive(canStart);
		}

		public void SetDublon(int value)
		{
			_dublon.text = value.ToString();
		}
	}
}
