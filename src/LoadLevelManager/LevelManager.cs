using UnityEngine.SceneManagement;

namespace LoadLevelManager
{
	/// <summary>
	/// Loads game scenes by name.
	/// </summary>
	public class LevelManager
	{
		public void LoadScene(string name)
		{
			SceneManager.LoadScene(name);
		}
	}
}
