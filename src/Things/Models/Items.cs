using System;
using System.Linq;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// Data of one kind of thing: its icon sprite name and how many fit in one stack.
    /// </summary>
    [Serializable]
    public class Item
    {
        public string Uid;
        public string Icon;
        public int StackSize;
    }

    /// <summary>
    /// Item list asset.
    /// </summary>
    [CreateAssetMenu(menuName = "Things/Items", fileName = "Items")]
    public class Items : ScriptableObject
    {
        [SerializeField]
        private Item[] _items;

        public Item Get(string uid)
        {
            // First throws when no item has the given uid.
            return _items.First(i => i.Uid == uid);
        }
    }

    /// <summary>
    /// Names a kind of thing by its item uid.
    /// </summary>
    public class ThingType
    {
        public readonly string Uid;

        public ThingType(string uid)
        {
            Uid = uid;
        }
    }

    /// <summary>
    /// An amount of one thing, with its item data.
    /// </summary>
    public class Ingredient
    {
        public ThingType Thing;
        public Item Item;
        public int Amount;
    }
}
