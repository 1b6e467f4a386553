using UnityEngine;

namespace Survival.Map
{
	/// <summary>
	/// A map location: its uid, its view's button and position, and its state.
	/// </summary>
	public interface ILocation
	{
		string Uid { get; }

		void Listen();

		void Unlisten();

		Vector3 GetPosition();

		void SetState(bool state);
	}
}
