using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace SpawnSystem
{
    /// <summary>
    /// Класс, обрабатывающий создание коллекции врагов, или объекта врага для спавна.
    /// </summary>
    public class EnemySpawnManager:ISpawnManager<Transform>
    {
        private readonly DiContainer _container;

        private readonly System.Random _random = new System.Random();
        
        /// <summary>
        /// One parent is created on first use and reused for every later spawn from this instance.
        /// It is named after the type of the first group spawned.
        /// </summary>
        private GameObject parent;
        
        [Inject]
        public EnemySpawnManager(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Метод, создающий список объектов определенного типа из фабрики.
        /// </summary>
        /// <param name="factory">Фабрика объектов указанного в настройках типа</param>
        /// <param name="settings">Настройки создания объектов</param>
        /// <param name="group">Группа настроек по созданию объектов</param>
        /// <returns></returns>
        public List<Transform> CreateCollection(IObjectFactory factory, SpawnSettings settings, EnemyModule.EnemyGroup group)
        {
            // Creates exactly group.MaxAmount objects. Zero or a negative amount returns an empty
            // list.
            var collection = new List<Transform>();
            
            if(parent == null)
                parent = new GameObject(group.Type.Name);
            
            for (int i = 0; i < group.MaxAmount; i++)
            {
                collection.Add(factory.Create<Transform>(parent, group.Type.prefab));
                // Each object gets its own position. With InArea spawning, the objects scatter;
                // otherwise they all stack on SpawnPoint.
                collection[i].position = settings.Type == SpawnType.InArea
                    ? CreateRandomPosition(settings.SpawnPoint, settings.SpawnDistance)
                    : settings.SpawnPoint;
            }

            return collection;
        }

        /// <summary>
        /// Метод создает новое значение Vector3 на основе указанных.
        /// </summary>
        /// <param name="point">Базовая точка создания случайной позиции</param>
        /// <param name="distance">Базовая дистанция, на которой необходимо создать новую позицию</param>
        /// <returns></returns>
        private Vector3 CreateRandomPosition(Vector3 point, Vector3 distance)
        {
            // Offsets are truncated to whole units, and Next excludes its upper bound. A distance
            // of 3.7 gives offsets from -3 to 2. A component below 1 gives no offset on that axis,
            // and a negative one makes Next throw.
            return new Vector3(point.x + _random.Next(-(int) distance.x, (int) distance.x),
                point.y + _random.Next(-(int) distance.y, (int) distance.y),
                point.z + _random.Next(-(int) distance.z, (int) distance.z));
        }

        /// <summary>
        /// Метод, создающий объект определенного типа из фабрики.
        /// </summary>
        /// <param name="factory">Фабрика объектов указанного в настройках типа</param>
        /// <param name="settings">Настройки создания объекта</param>
        /// <param name="group">Группа настроек по созданию объектов</param>
        /// <returns></returns>
        public Transform CreateObject(IObjectFactory factory, SpawnSettings settings, EnemyModule.EnemyGroup group)
        {
            if(parent == null)
                parent = new GameObject(group.Type.Name);
            
            var body = factory.Create<Transform>(parent, group.Type.prefab);
            body.position = settings.Type == SpawnType.InArea
                    ? CreateRandomPosition(settings.SpawnPoint, settings.SpawnDistance)
                    : settings.SpawnPoint;

            return body;
        }
    }
}
