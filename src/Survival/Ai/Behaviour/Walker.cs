/*
 * Wandering movement built on Mover, driven by two repeating timers. Every _timeInterval seconds,
 * when the brain reports no movement, it picks a random ground point and calls Go. Every
 * _timeCheck seconds while moving, it calls Stop once the agent's destination is closer than the
 * minimum distance.
 */
using Survival.Helpers;
using System;
using UnityEngine;

namespace Survival.Ai.Behaviour
{
    public class Walker : Mover
    {
        [SerializeField]
        private float _timeCheck = 0.1f;
        [SerializeField]
        private float _timeInterval = 10;
        [SerializeField]
        private int _maxDistance = 10;
        [SerializeField]
        private int _minDistance = 2;

        private System.Random _random;
        private float _minSqrDistance = 0;

        private void Awake()
        {
            base.Awake();
            // The seed comes from rounded, scaled real time since startup, so walkers that awake
            // at different times usually draw different point sequences.
            _random = new System.Random(Mathf.RoundToInt(Time.realtimeSinceStartup * 16384));
            _minSqrDistance = _minDistance * _minDistance;
        }

        private void OnEnable()
        {
            base.OnEnable();	
            InvokeRepeating(nameof(NextPoint), _timeInterval, _timeInterval);
            InvokeRepeating(nameof(StopCheck), _timeCheck, _timeCheck);
        }

        private void StopCheck()
        {
            if (_brain.Move)
            {
                var sqrDistance = Vector3.SqrMagnitude(_agent.destination - transform.position);

                if (sqrDistance < _minSqrDistance)
                {
                    Stop();
                }
            }
        }

        private void NextPoint()
        {
            if (!_brain.Move)
            {
                Go(NewPosition());
            }
        }

        /// <summary>
        /// Samples random nearby points, raycasting each onto the Ground layer, until one lands at
        /// least the minimum distance away. Eleven failed tries are allowed; the twelfth pass
        /// throws instead of looping forever.
        /// </summary>
        private Vector3 NewPosition()
        {
            int maxSearchInteration = 10;

            float x;
            float z;

            var pointPos = new Vector3?();

            var i = 0;
            var distance = 0f;
            do
            {
                if (i > maxSearchInteration)
                    throw new Exception("Can't generate point on terrain around " + gameObject.name);

                // Random.Next excludes its upper bound, so with the default 10 each offset ranges
                // from -10 to 9.
                x = transform.position.x + _random.Next(-_maxDistance, _maxDistance);
                z = transform.position.z + _random.Next(-_maxDistance, _maxDistance);

                // The ray starts at height 500 and reaches down to -500, so ground outside that
                // band counts as a miss.
                pointPos = PointOnLayer.Get(x, z, 500, "Ground");

                if (pointPos != null)
                {
                    distance = Vector3.SqrMagnitude((pointPos ?? Vector3.zero) - transform.position);
                }

                i += 1;
            } while (pointPos == null || distance < _minSqrDistance);

            return pointPos ?? Vector3.zero;
        }
    }
}
