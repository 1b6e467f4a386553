/*
 * Walks a CharacterController on the horizontal plane toward the point set by MoveTo, one step per
 * frame. It stops at the stop distance and then fires MovementFinish once. Calling MoveTo again
 * replaces the target and restarts the walk.
 */
using Survival.Signals;

using UnityEngine;

using Zenject;

namespace Survival.Controllers
{
	/// <summary>
	/// Walks the player to a point and fires MovementFinish once it is within the stop distance.
	/// </summary>
	[RequireComponent(typeof(CharacterController))]
	public class MovementController : MonoBehaviour
	{
		[SerializeField] private float _speed        = 5;
		[SerializeField] private float _stopDistance = 1.5f;

		[Inject] private readonly MovementFinish _onMovementFinish;

		private CharacterController _controller;
		private Vector3             _point;
		private bool                _moving;

		private void Awake()
		{
			_controller = GetComponent<CharacterController>();
		}

		public void MoveTo(Vector3 point)
		{
			_point  = point;
			_moving = true;
		}

		private void Update()
		{
			if (!_moving) {
				return;
			}

			Vector3 offset = _point - transform.position;
			// Height is dropped, so only horizontal distance counts toward arriving.
			offset.y = 0;
			float left = offset.magnitude - _stopDistance;

			// With a step of speed 5 and deltaTime 0.02 (0.1), left 0.05 moves only 0.05. The next
			// frame sees left ≤ 0 and fires, so arrival is reported a frame after the last move.
			if (left <= 0) {
				_moving = false;
				_onMovementFinish.Fire();
				return;
			}
			_controller.Move(offset.normalized * Mathf.Min(left, _speed * Time.deltaTime));
		}
	}
}
