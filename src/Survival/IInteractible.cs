/*
 * Exposes the game object that an interactible thing stands for.
 */
using UnityEngine;

namespace Survival
{
    public interface IInteractible
    {
        GameObject Subject { get; }
    }
}
