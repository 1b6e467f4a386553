/*
 * Shows a world-space marker above a resource. Each frame it turns toward the camera's horizontal
 * heading and scales and shifts its first child by camera distance. An Animator is driven through
 * the State integer, triggers and a Neon bool. The marker listens to CanPickup from Start until
 * OnDestroy and lights Neon only when the signalled component sits on its parent object.
 * ResourseMarkerFabric instantiates the prefab through the DI container so injected fields are
 * filled, places it 4.5 units above the resource, parents it there, records the resource and sets
 * the icon.
 */
using UnityEngine;

using Zenject;

using Survival.Signals;
using Survival.Components;

namespace Survival.Harvest
{
	[RequireComponent(typeof(Animator))]
	public class ResourceMarker : MonoBehaviour
	{
		private                  Transform _cameraTransform;
		private Animator              _animator;

		[SerializeField] private GameObject _icon;
		[SerializeField] private GameObject _neon;
		[SerializeField] private GameObject _hand;

		[Inject] private readonly CanPickup _canPickup;

		/// <summary>
		/// These values are read by Scaling: Size divides distance for scale, and Down and Magic
		/// set the vertical offset.
		/// </summary>
		[SerializeField] Multipliers _placement = new Multipliers(17, 4.41f, 4.13f);

		/// <summary>
		/// Set by the factory. ResourceHarvester matches markers to resources through this field.
		/// </summary>
		public GameObject Resource;

		[System.Serializable]
		private struct Multipliers
		{
			public float Size;
			public float Down;
			public float Magic;

			public Multipliers(float size, float down, float magic)
			{
				Size  = size;
				Down  = down;
				Magic = magic;
			}
		}

		private void Start() {
			_cameraTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
			_animator = GetComponent<Animator>();
			_canPickup.Listen(NeonChange);
		}

		private void OnDestroy() {
			_canPickup.Unlisten(NeonChange);
		}

		private void NeonChange(PickableComponent component)
		{
			if (_animator != null) {
				// The factory parents the marker to its resource, so this compares the picked
				// object with that resource. A null component turns Neon off.
				_animator.SetBool("Neon", component != null && component.gameObject == gameObject.transform.parent.gameObject);
			}
		}

		private void LateUpdate()
		{
			// Takes the camera's horizontal heading and keeps the marker's own vertical component.
			transform.forward = new Vector3(_cameraTransform.forward.x, transform.forward.y, _cameraTransform.forward.z);
			Scaling(Vector3.Distance(_cameraTransform.position, transform.position));
		}

		public void OnClick()
		{
			Debug.Log("[Clicked] " + gameObject.name);
		}

		public void SetIcon(string icon) {
			SpriteRenderer sprite = _icon.GetComponent<SpriteRenderer>();
			sprite.sprite = Other.UISupport.UISupport.GetSprite(icon);
			sprite.size = Vector2.one;
			sprite.drawMode = SpriteDrawMode.Simple;
		}

		public void PlayState(string state) {
			_animator.Play(state);
		}

		public void SetTrigger(string state) {
			_animator.SetTrigger(state);
		}

		public void SetState(int state) {
			_animator.SetInteger("State", state);
		}

		public void Scaling(float distance)
		{
			// Needs at least one child. Example with the defaults: at distance 17 the scale is 1
			// and the child sits 4.41 − 17/4.13 ≈ 0.29 below the marker. At distance 34 the scale
			// is 2 and the offset becomes about −3.82, lifting the child above it.
			Transform scale  = transform.GetChild(0).transform;
			float     result = distance / _placement.Size;
			scale.localScale = Vector3.one * result;

			scale.position = transform.position - Vector3.up * (_placement.Down - distance / _placement.Magic);
		}
	}

	public class ResourseMarkerFabric : IInitializable
	{
		private readonly DiContainer _di;

		public ResourseMarkerFabric(DiContainer di)
		{
			_di = di;
		}


		public void Initialize()
		{
		}

		public ResourceMarker Create(GameObject prefab, GameObject parrent, string icon)
		{
			// Instantiating through the container fills the [Inject] fields, such as _canPickup.
			GameObject go  = _di.InstantiatePrefab(prefab);
			// The position is set before parenting, and assigning transform.parent keeps the world
			// position.
			Vector3  position = parrent.transform.position + Vector3.up * 4.5f;
			go.transform.position = position;
			go.transform.parent   = parrent.transform;

			ResourceMarker mark = go.GetComponent<ResourceMarker>();
			mark.Resource = parrent;
			mark.SetIcon(icon);

			return mark;
		}
	}
}
