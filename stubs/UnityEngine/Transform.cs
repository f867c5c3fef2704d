// Stand-in for UnityEngine.Transform and RectTransform: the parent/child hierarchy and plain position state (no rotation math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform ParentTransform;
        internal readonly List<Transform> Children = new List<Transform>();

        private Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Vector3 _localEulerAngles;
        private Quaternion _localRotation = Quaternion.identity;

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        // World position = the parents' positions added up (scale and rotation are not applied).
        public Vector3 position
        {
            get { return ReferenceEquals(ParentTransform, null) ? _localPosition : ParentTransform.position + _localPosition; }
            set { _localPosition = ReferenceEquals(ParentTransform, null) ? value : value - ParentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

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
            _localPosition = source._localPosition;
            _localScale = source._localScale;
            _localEulerAngles = source._localEulerAngles;
            _localRotation = source._localRotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 _anchorMin;
        private Vector2 _anchoredPosition;
        private Vector2 _offsetMin;
        private Vector2 _offsetMax;
        private Vector2 _sizeDelta;

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return _offsetMin; }
            set { _offsetMin = value; }
        }

        public Vector2 offsetMax
        {
            get { return _offsetMax; }
            set { _offsetMax = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect(_sizeDelta.x, _sizeDelta.y); }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            RectTransform other = source as RectTransform;
            if (!ReferenceEquals(other, null))
            {
                _anchorMin = other._anchorMin;
                _anchoredPosition = other._anchoredPosition;
                _offsetMin = other._offsetMin;
                _offsetMax = other._offsetMax;
                _sizeDelta = other._sizeDelta;
            }
        }
    }
}
