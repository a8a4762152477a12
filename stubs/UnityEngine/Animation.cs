// Stand-in for Unity's legacy Animation and the Animator's controllers: clip lists and override
// pairs, with nothing played. Not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub's clip has no members and holds no curves, unlike Unity's AnimationClip, which
    /// carries length, frame rate and curve data.
    /// </summary>
    public class AnimationClip : Object { }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState { clip = clip, name = newName });
        }
        public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
        // States are walked by index, as the engine does, so removing one mid-walk skips the next.
        public IEnumerator GetEnumerator() { for (int i = 0; i < m_States.Count; i++) yield return m_States[i]; }
    }

    public class RuntimeAnimatorController : Object
    {
        public virtual AnimationClip[] animationClips { get { return m_Clips; } }
        internal AnimationClip[] m_Clips = new AnimationClip[0];
        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(params AnimationClip[] clips) { m_Clips = clips; }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
            if (controller is AnimatorOverrideController other)
                foreach (KeyValuePair<AnimationClip, AnimationClip> pair in other.m_Overrides) m_Overrides[pair.Key] = pair.Value;
        }
        public AnimationClip this[AnimationClip original]
        {
            get { return m_Overrides.TryGetValue(original, out AnimationClip clip) ? clip : null; }
            set { m_Overrides[original] = value; }
        }
        public override AnimationClip[] animationClips { get { return runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips; } }
        public int overridesCount { get { return animationClips.Length; } }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (AnimationClip clip in animationClips) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(clip, this[clip]));
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            foreach (KeyValuePair<AnimationClip, AnimationClip> pair in overrides) m_Overrides[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// Here the Animator only holds its controller and plays nothing, whereas Unity's Animator
    /// evaluates its states every frame.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }
}

namespace UnityEngine.Animations
{
    /// <summary>Unity's animation-constraint namespace; nothing of it is called here.</summary>
    internal static class AnimationsNamespace { }
}
