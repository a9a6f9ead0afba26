// Stand-in for Unity's Transform and RectTransform: a tree of local positions, rotations, scales and rect sizes; no layout engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new();
        [SerializeField] Vector3 _position, _euler, _scale = Vector3.one;
        [SerializeField] Quaternion _rotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            var (position, rotation, scale) = (this.position, this.rotation, lossyScale);
            bool was = gameObject.activeInHierarchy;
            Link(parent);
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                var s = parent is null ? Vector3.one : parent.lossyScale;
                _scale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
            }
            if (parent is not null && parent.gameObject.prefab) Host.MakePrefab(gameObject);
            if (!was && gameObject.activeInHierarchy) Host.Activated(gameObject);
            else if (was && !gameObject.activeInHierarchy) Host.StopInactive();
        }

        internal void Link(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        /// <summary>Finds a direct child by name, or a descendant by a path of names such as "a/b".</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) is null) return null;
            return t;
        }

        public void SetAsFirstSibling() => Move(0);
        public void SetAsLastSibling() => Move(-1);

        void Move(int index)
        {
            if (_parent is null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(index < 0 ? _parent.children.Count : index, this);
        }

        public Vector3 localPosition { get => _position; set => _position = value; }
        public Vector3 localScale { get => _scale; set => _scale = value; }
        public Vector3 lossyScale => _parent is null ? _scale : Vector3.Scale(_parent.lossyScale, _scale);

        /// <summary>Euler angles are kept as set, so reading them back gives the same values.</summary>
        public Vector3 localEulerAngles
        {
            get => _euler;
            set { _euler = value; _rotation = Quaternion.Euler(value); }
        }

        public Quaternion localRotation
        {
            get => _rotation;
            set
            {
                if (value.Equals(_rotation)) return;
                _rotation = value;
                _euler = value.eulerAngles;
            }
        }

        public Quaternion rotation
        {
            get => _parent is null ? _rotation : _parent.rotation * _rotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent is null ? _position : _parent.ToWorld(_position);
            set
            {
                if (_parent is null) { _position = value; return; }
                var s = _parent.lossyScale;
                var p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                _position = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        internal Vector3 ToWorld(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin = new(0.5f, 0.5f), anchorMax = new(0.5f, 0.5f), pivot = new(0.5f, 0.5f), sizeDelta = new(100, 100);

        /// <summary>The size is sizeDelta whatever the anchors; x and y put the pivot at the origin.</summary>
        public Rect rect => new(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            // Here this is just localPosition's x and y, while Unity measures it from the anchors'
            // reference point, so the two agree only in some layouts.
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // Sets sizeDelta to the size whatever the anchors, while Unity takes off the parent's
            // share between the anchors, so the two agree only when the anchors meet.
            if (axis == Axis.Horizontal) sizeDelta.x = size;
            else sizeDelta.y = size;
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = ToWorld(new Vector3(r.x, r.y));
            fourCornersArray[1] = ToWorld(new Vector3(r.x, r.y + r.height));
            fourCornersArray[2] = ToWorld(new Vector3(r.x + r.width, r.y + r.height));
            fourCornersArray[3] = ToWorld(new Vector3(r.x + r.width, r.y));
        }
    }
}
