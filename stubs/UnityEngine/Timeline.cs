// Stand-in for the Unity engine's Playables and Timeline: a director plays a timeline asset, whose
// duration is set on the asset (the tracks are art, not rebuilt).
namespace UnityEngine.Playables
{
    public enum DirectorWrapMode
    {
        Hold
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract double duration { get; }
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public double duration => playableAsset == null ? 0 : playableAsset.duration;

        public void Play(PlayableAsset asset, DirectorWrapMode mode)
        {
            playableAsset = asset;
            Debug.Log($"{name} plays {asset.name} ({mode})");
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : Playables.PlayableAsset
    {
        public double fixedDuration;

        public override double duration => fixedDuration;
    }
}
