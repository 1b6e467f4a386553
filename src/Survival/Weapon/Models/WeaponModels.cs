/*
 * Asset holding the weapon models; it returns the whole array or a single entry looked up by uid.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Survival.Weapon.Models
{
    [CreateAssetMenu(menuName = "Weapon/WeaponFromSheet", fileName = "WeaponModels")]
    public class WeaponModels : ScriptableObject
    {
        [SerializeField, FormerlySerializedAs("_weapons")]
        private WeaponModel[] _weapons;

        public WeaponModel[] GetAll()
        {
            return _weapons;
        }

        public WeaponModel Get(string uid)
        {
            // First throws InvalidOperationException when no weapon has the uid; with duplicate
            // uids, the earliest entry wins.
            return _weapons.First(w => w.Uid == uid);
        }
    }
}
