// Stand-in for UnityEngine.Transform and RectTransform: the parent/child hierarchy and plain position state (no rotation math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform ParentTransform;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        // World position = the parents' positions added up (scale and rotation are not applied).
        public Vector3 position
        {
            get { return ReferenceEquals(ParentTransform, null) ? localPosition : ParentTransform.position + localPosition; }
            set { localPosition = ReferenceEquals(ParentTransform, null) ? value : value - ParentTransform.position; }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Kept apart from localRotation here, so setting one leaves the other unchanged; in Unity
        /// both describe the same rotation.
        /// </summary>
        public Vector3 localEulerAngles { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return ParentTransform; }
            set { SetParent(value); }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, ParentTransform))
            {
                return;
            }
            for (Transform up = parent; !ReferenceEquals(up, null); up = up.ParentTransform)
            {
                if (ReferenceEquals(up, this))
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of its own child " + parent.name);
                    return;
                }
            }
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (!ReferenceEquals(ParentTransform, null))
            {
                ParentTransform.Children.Remove(this);
            }
            ParentTransform = parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (!wasActive && nowActive)
            {
                GameObject.ActivateTree(gameObject);
            }
            else if (wasActive && !nowActive)
            {
                GameObject.DeactivateTree(gameObject);
            }
        }

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(ParentTransform, null))
            {
                return;
            }
            List<Transform> siblings = ParentTransform.Children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            siblings.Insert(index > siblings.Count ? siblings.Count : index, this);
        }

        /// <summary>
        /// Subtracts the world position only; Unity also undoes this transform's rotation and
        /// scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return position - this.position;
        }

        // foreach (Transform child in transform): the children at the time of the call.
        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            localEulerAngles = source.localEulerAngles;
            localRotation = source.localRotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }

        public Vector2 anchoredPosition { get; set; }

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// Size equals sizeDelta here; in Unity that holds only when the anchors coincide, because
        /// stretched anchors add part of the parent's size.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            RectTransform other = source as RectTransform;
            if (!ReferenceEquals(other, null))
            {
                anchorMin = other.anchorMin;
                anchoredPosition = other.anchoredPosition;
                offsetMin = other.offsetMin;
                offsetMax = other.offsetMax;
                sizeDelta = other.sizeDelta;
            }
        }
    }
}
