using UnityEngine;

namespace Other
{
	/// <summary>
	/// Time spent on the open window.
	/// </summary>
	public static class TimeManager
	{
		/// <summary>
		/// The whole seconds since the window's scene started, as text.
		/// </summary>
		public static string CloseWindow()
		{
			return ((int) Time.time).ToString();
		}
	}
}
