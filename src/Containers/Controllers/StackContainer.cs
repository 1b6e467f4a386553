using Survival.Controllers;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// The player's stacks of things, kept in the player's data by item uid.
    /// </summary>
    public class StackContainer
    {
        private readonly PlayerManager _player;

        public StackContainer(PlayerManager player)
        {
            _player = player;
        }

        public void Put(ThingType thing, int amount)
        {
            var stacks = _player.GetPlayerJson().Stacks;
            stacks.TryGetValue(thing.Uid, out var had);
            stacks[thing.Uid] = had + amount;
        }
    }
}
