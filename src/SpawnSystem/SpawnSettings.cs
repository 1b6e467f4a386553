using System;
using UnityEngine;

namespace SpawnSystem
{
    /// <summary>
    /// Класс, содержащий настройки спавна объектов на сцене.
    /// </summary>
    [Serializable]
    public class SpawnSettings 
    {
        /// <summary>
        /// SpawnPoint is used alone for a plain spawn and as the centre for InArea spawns.
        /// </summary>
        public SpawnType Type;
        public float Time;
        public float TimeToSpawn;
        public Vector3 SpawnPoint;
        /// <summary>
        /// This is the half-extent per axis for InArea spawns, truncated to whole units.
        /// </summary>
        public Vector3 SpawnDistance;
    }
}
