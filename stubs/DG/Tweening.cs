// Stand-in for DOTween (DG.Tweening): DOVirtual.DelayedCall runs its callback after the delay on
// the engine's clock, through a coroutine of a hidden object.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOVirtual
    {
        public static void DelayedCall(float delay, TweenCallback callback)
        {
            var runner = new GameObject("[DOTween]").AddComponent<Runner>();
            runner.StartCoroutine(Wait(runner, delay, callback));
        }

        private static IEnumerator Wait(Runner runner, float delay, TweenCallback callback)
        {
            yield return new WaitForSeconds(delay);
            callback();
            Object.Destroy(runner.gameObject);
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}
