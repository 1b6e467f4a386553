/*
 * Lets the player tap or click a tagged resource so the character walks to it and picks it up when
 * the movement ends. On a repeating timer, the component scans every object with the resource tag.
 * It adds markers to resources between the minimum and maximum distance, updates each marker's
 * animator state as the distance changes, and removes markers that move beyond the maximum. A tap
 * on a tagged object stores it in _target and calls MoveTo. The MovementFinish signal then calls
 * NearResource, which plays the marker's Take trigger and starts the delayed pickup that fires
 * DoPickup, removes the marker and clears _target.
 */
using System.Collections;
using System.Collections.Generic;

using Survival.Controllers;
using Survival.Signals;
using Survival.Components;
using Survival.Helpers;

using Things.Models;

using UnityEngine;

using Zenject;

namespace Survival.Harvest
{
	[RequireComponent(typeof(CharacterController))]
	public class ResourceHarvester : MonoBehaviour
	{
		[SerializeField] private string            _resourceTag;
		[SerializeField] private float             _maxDistanse;
		[SerializeField] private float             _minDistanse;
		[SerializeField] private float             _frequence;
		[SerializeField] private GameObject        _markPrefab;
		[SerializeField] private GameObject        _target;

		[Inject] private readonly MovementController _movementController;
		[Inject] private readonly MovementFinish     _onMovementFinish;
		[Inject] private readonly DoPickup           _doPickup;
		[Inject] private readonly Items              _items;
		[Inject] private readonly ResourseMarkerFabric _resourseMarkerFabric;

		List<ResourceMarker> _markers = new List<ResourceMarker>();

		public void Start()
		{
			_onMovementFinish.Listen(NearResource);
			// Scanning starts at once and repeats every _frequence seconds, so markers can lag a
			// distance change by up to one period.
			InvokeRepeating(nameof(SearchResource), 0, _frequence);
		}

		private void Update()
		{
			// Touches and the mouse are both read. On touch devices where Unity simulates the
			// mouse, one tap can call TakeResource twice, and the second call repeats the same
			// MoveTo and assignment.
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					TakeResource(touch.position);
				}
			}
			if (Input.GetMouseButtonUp(0)) {
				TakeResource(Input.mousePosition);
			}
		}

		/// <summary>
		/// Runs when movement finishes. A resource tapped without a marker (within the minimum
		/// distance) is picked up with no Take animation.
		/// </summary>
		private void NearResource()
		{
			if (_target == null) return;
			ResourceMarker mark = _markers.Find(x => x.Resource == _target);
			if (mark != null) mark.SetTrigger("Take");
			StartCoroutine(Pickup());
		}

		private IEnumerator Pickup()
		{
			// _target is read after the wait, so a new tap within these 0.2 seconds changes which
			// object is picked up.
			yield return new WaitForSeconds(0.2f);
			_doPickup.Fire(_target.GetComponent<PickableComponent>());
			UnMarkResource(_target);
			_target = null;
		}

		private void TakeResource(Vector2 position)
		{
			Ray ray = Camera.main.ScreenPointToRay(position);

			// This cast is limited to the UI layer and only logs. The ray length is measured from
			// the camera, not the character.
			if (Physics.Raycast(ray, out RaycastHit hit, _maxDistanse + 1, 1 << LayerMask.NameToLayer("UI"))) {
				GameObject go = hit.transform.gameObject;
				Debug.Log(go.tag + " [UI] " + go.name);
			}

			// This cast uses no layer mask, so the tag check alone decides whether the hit is a
			// resource.
			if (Physics.Raycast(ray, out hit, _maxDistanse + 1)) {
				GameObject go = hit.transform.gameObject;
				Debug.Log(go.tag + " [HIT] " + go.name);

				if (go.tag.Equals(_resourceTag)) {
					_movementController.MoveTo(go.transform.position);
					_target = go;
				}
			}
		}

		private void SearchResource()
		{
			GameObject[] resources = GameObject.FindGameObjectsWithTag(_resourceTag);

			foreach (var res in resources) {
				float distance = Vector3.Distance(gameObject.transform.position, res.transform.position);
				ResourceMarker mark = _markers.Find(x => x.Resource == res);

				if (mark == null) {
					// Both bounds are strict. With min 2 and max 10, a resource at 5 gets a
					// marker, while one at 1 or exactly 10 does not.
					if (distance < _maxDistanse && distance > _minDistanse) {
						MarkResource(res);
					}
				}
				else
				{
					// For an existing marker, state 6 is set before removal. A distance of exactly
					// _maxDistanse or _minDistanse falls through to state 2.
					if (distance > _maxDistanse) {
						mark.SetState(6);
						UnMarkResource(res);
					}
					else if (distance < _minDistanse)
					{
						mark.SetState(1);
					}
					else {
						mark.SetState(2);
					}
				}
			}
		}

		private void MarkResource(GameObject resource)
		{
			// Every tagged object needs a PickableComponent, because its Uid selects the icon from
			// the item database.
			var mark = _resourseMarkerFabric.Create(_markPrefab, resource, _items.Get(resource.GetComponent<PickableComponent>().Uid).Icon);
			_markers.Add(mark);
		}

		private void UnMarkResource(GameObject resource)
		{
			int index = _markers.FindIndex(x => x.Resource == resource);
			if (index < 0) return;
			// The marker object stays for one second, but its list entry goes at once, so later
			// Find calls no longer see it.
			Object.Destroy(_markers[index].gameObject, 1);
			_markers.RemoveAt(index);
		}
	}
}
