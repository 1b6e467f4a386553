/*
 * Weapon-related activity that passes arms data and the audio player to AudioActivity; GetWeapon
 * builds a new WeaponModel on every call.
 */
using Other;
using Survival.Models;
using Survival.Weapon.Models;

namespace Survival.Activities
{
    /// <summary>
    /// Активность, связанная с оружием.
    /// </summary>
    public class Weapon : AudioActivity
    {
        protected Weapon(ArmsData armsData, AudioPlayer audioPlayer) : base(armsData, audioPlayer)
        {
        }

        protected WeaponModel GetWeapon(string uid)
        {
            return new WeaponModel();
        }
    }
}
