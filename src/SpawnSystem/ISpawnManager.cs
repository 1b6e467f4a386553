/*
 * Contract for spawning either a whole collection or one object of an enemy group through a
 * factory, plus the available spawn placement modes.
 */
using EnemyModule;
using System.Collections.Generic;

namespace SpawnSystem
{
    public interface ISpawnManager<TObject>
    {
        List<TObject> CreateCollection(IObjectFactory factory, SpawnSettings settings, EnemyGroup group);

        TObject CreateObject(IObjectFactory factory, SpawnSettings settings, EnemyGroup group);
    }

    [System.Serializable]
    public enum SpawnType
    {
        AtPoint,
        AtPoints,
        InArea
    }
}
