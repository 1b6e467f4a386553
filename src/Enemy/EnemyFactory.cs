/*
 * Instantiates a prefab as a child of a parent, gives the new root the parent's layer, and returns
 * the requested component from it.
 */
using SpawnSystem;
using UnityEngine;
using Zenject;

namespace Enemy
{
    public class EnemyFactory : IObjectFactory
    {
        private readonly DiContainer _container;

        [Inject]
        public EnemyFactory(DiContainer container)
        {
            _container = container;
        }

        public T Create<T>(GameObject parent, GameObject prefab)
        {
            var obj = Object.Instantiate(prefab, parent.transform);
            // Only the root object takes the parent's layer; its children keep the layers stored
            // in the prefab.
            obj.gameObject.layer = parent.layer;

            // If the new object has no component of type T, the caller gets null back rather than
            // an error.
            return obj.GetComponent<T>();
        }
    }
}
