using UnityEngine;
using DG.Tweening;

namespace ZALNOLOR.Framework
{
    // A pooled effect object that holds the DOTween sequence playing on it, so that the sequence can be stopped
    // before the object goes back to its pool (EffectManager.DespawnBuffEffect).
    public class SequenceObject : MonoBehaviour
    {
        public Sequence Sequence;

        public void ClearSequence()
        {
            if (Sequence != null)
            {
                // Kill(false) stops without jumping to the end, so completion callbacks do not
                // run; nulling makes a repeat call do nothing.
                Sequence.Kill(false);
                Sequence = null;
            }
        }
    }
}
