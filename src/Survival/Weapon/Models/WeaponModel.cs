/*
 * Serializable weapon stats: identifier, icon, melee or ranged type, range, rarity, durability and
 * a damage range.
 */
using System;

namespace Survival.Weapon.Models
{
    [Serializable]
    public class WeaponModel
    {
        public enum EType
        {
            Melee,
            Range
        }

        public string Uid;
        public string Icon;
        public EType Type;

        public float Range;
        public int Rare;
        public float Durability;
        public float MinDamage;
        public float MaxDamage;

        /// <summary>
        /// Returns a field-by-field copy, so changing the clone's values leaves the original
        /// unchanged.
        /// </summary>
        public WeaponModel Clone()
        {
            return new WeaponModel
            {
                Uid = Uid,
                Icon = Icon,
                Range = Range,
                Type = Type,
                Rare = Rare,
                Durability = Durability,
                MinDamage = MinDamage,
                MaxDamage = MaxDamage
            };
        }
    }
}
