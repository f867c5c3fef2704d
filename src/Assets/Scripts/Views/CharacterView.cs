/*
 * Moves an office character along stored walks. AssignCharacterPath stores node lists by
 * CharacterPathType, BeginCharacterPath starts MovePath, and MovePath steps the IsoObject from
 * node to node on fixed updates. On arrival at each node it applies that node's size, facing and
 * animation, and after the last node it calls the callback. Subclasses choose the walk and what
 * the callback does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZALNOLOR.Views
{
    // Base of the office characters: a CharacterAnimator that draws the character, an IsoObject that places it,
    // and the walks (CharacterPath) it can make, each ending in a callback that moves its rule on.
    public abstract class CharacterView : BaseView
    {
        public delegate void Callback();

        /// <summary>
        /// Turns MovementSpeed into position units per second: the default 100 gives 25 units a
        /// second.
        /// </summary>
        protected const float SPEED_MULTIPLIER = 0.25f;

        public CharacterAnimator CharacterAnimator;

        public IsoObject IsoObject;

        public static readonly Vector3 FACE_LEFT = Vector3.zero;
        public static readonly Vector3 FACE_RIGHT = new Vector3(0f, 180f, 0f);

        public Dictionary<CharacterPathType, List<CharacterPathObject>> CharacterPath = new Dictionary<CharacterPathType, List<CharacterPathObject>>();
        public float MovementSpeed = 100f;

        public void AssignFacing(Vector3 facing)
        {
            IsoObject.transform.localEulerAngles = facing;

            if (CharacterAnimator.BgSprite != null)
                CharacterAnimator.BgSprite.transform.localEulerAngles = facing;
        }

        public void AssignAnimation(CharacterPathObject characterPathObject)
        {
            IsoObject.Size = characterPathObject.IsoSpot.Size;
            AssignFacing(characterPathObject.Facing);

            CharacterAnimator.Play(characterPathObject.AnimationName);
        }

        public void AssignCharacterPath(CharacterPathType characterPathType, List<CharacterPathObject> characterPathObjectList)
        {
            CharacterPath[characterPathType] = characterPathObjectList;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a walk that was never assigned.
        /// Stopping all coroutines first drops any walk in progress, and its callback with it.
        /// </summary>
        public void BeginCharacterPath(CharacterPathType characterPathType, Callback callback = null)
        {
            var characterPath = CharacterPath[characterPathType];
            StopAllCoroutines();
            StartCoroutine(MovePath(characterPath, callback));
        }

        public virtual IEnumerator MovePath(List<CharacterPathObject> pathList, Callback callback)
        {
            int index = 0;

            Vector3 prevPosition = IsoObject.Position;
            // The first node is read before the loop, so an empty list throws here instead of
            // calling the callback; the walk starts from wherever the IsoObject stands now.
            var node = pathList[index];

            while (index < pathList.Count)
            {
                if (node.Teleport)
                {
                    IsoObject.Position = node.IsoSpot.Position;
                    AssignAnimation(node);

                    index++;
                    if (index < pathList.Count)
                    {
                        prevPosition = node.IsoSpot.Position;
                        node = pathList[index];
                        // A teleport costs one fixed step before the next node, so the jump and
                        // its animation show for at least that step.
                        yield return new WaitForFixedUpdate();
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                        yield break;
                    }
                }
                else
                {
                    // Step is the share of this segment covered per fixed update. Speed 100 times
                    // 0.25 over a 50-unit segment with a 0.02 s fixed step gives 0.01, about 100
                    // steps or 2 seconds. A zero-length segment makes step infinite, so the
                    // segment ends after one step.
                    float step = MovementSpeed * SPEED_MULTIPLIER / (node.IsoSpot.Position - prevPosition).magnitude * Time.fixedDeltaTime;
                    float t = 0;

                    while (t <= 1.0f)
                    {
                        t += step;
                        IsoObject.Position = Vector3.Lerp(prevPosition, node.IsoSpot.Position, t);
                        yield return new WaitForFixedUpdate();
                    }

                    // A node's animation starts only on arrival, so it plays during the walk to
                    // the next node.
                    AssignAnimation(node);

                    index++;
                    if (index < pathList.Count)
                    {
                        prevPosition = node.IsoSpot.Position;
                        node = pathList[index];
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                        yield break;
                    }
                }
            }
        }
    }
}
