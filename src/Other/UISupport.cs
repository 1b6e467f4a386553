using UnityEngine;

namespace Other.UISupport
{
	/// <summary>
	/// Helpers for the interface's art.
	/// </summary>
	public static class UISupport
	{
		/// <summary>
		/// The icon sprite of that name from Resources/Icons, or null when there is none.
		/// </summary>
		public static Sprite GetSprite(string name)
		{
			return Resources.Load<Sprite>("Icons/" + name);
		}
	}
}
