/*
 * Creates a prefab instance under a parent and returns its component of type T.
 */
using UnityEngine;

namespace SpawnSystem
{
    public interface IObjectFactory
    {      
        T Create<T>(GameObject parent, GameObject prefab); 
    }
}
