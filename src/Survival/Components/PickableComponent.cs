using UnityEngine;

namespace Survival.Components
{
	/// <summary>
	/// Marks a resource that can be picked up, by its item's uid.
	/// </summary>
	public class PickableComponent : MonoBehaviour
	{
		public string Uid;
	}
}
