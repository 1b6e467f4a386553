/*
 * Casts from the screen centre through the main camera, which is captured at construction. It
 * returns a component of type T from the hit collider, or null when nothing is hit or T is absent.
 */
using UnityEngine;

namespace Survival.Helpers
{
	public class Caster
	{
		private readonly Camera  _camera;
		private          Vector3 _screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

		public Caster()
		{
			_camera = Camera.main;
		}

		public T SphereCast<T>(float distance, LayerMask mask) where T : Object
		{
			var ray = _camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

			// First tries a 0.5-radius sphere over half the distance, then a thin ray over the
			// full distance. With distance 10, the sphere reaches 5 and the ray reaches 10.
			return
				Physics.SphereCast(ray, 0.5f, out var hit, distance * 0.5f, mask) ||
				Physics.Raycast(ray, out hit, distance, mask)
					? hit.collider.GetComponent<T>()
					: default;
		}

		public T Cast<T>(float distance, LayerMask mask) where T : Object
		{
			var ray = _camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

			return
				Physics.Raycast(ray, out var hit, distance, mask)
					? hit.collider.GetComponent<T>()
					: default;
		}
	}
}
