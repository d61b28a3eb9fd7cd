// Stand-in for the Unity engine, not the engine: objects, components, transforms and coroutines,
// with just the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        internal virtual bool IsAlive => !mDestroyed;

        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null || !a.IsAlive;
            bool bNull = (object)b == null || !b.IsAlive;
            if (aNull || bNull)
                return aNull && bNull && ((object)a == null || (object)b == null || ReferenceEquals(a, b));
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !Same(o, null);
        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null here, while
        /// Unity's Equals makes the same destroyed-or-null check as ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Cloner.Clone(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Cloner.Clone(original, position, rotation, parent);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued, so destroying a component does nothing in this stub,
            // while Unity removes that component.
            if (obj is GameObject go)
                Engine.sToDestroy.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        public override string name { get; set; }
        public string tag = "Untagged";
        public int layer;
        internal bool mActiveSelf = true;
        internal readonly List<Component> mComponents = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.mGameObject = this;
            mComponents.Add(transform);
            Engine.sObjects.Add(this);
        }

        public bool activeSelf => mActiveSelf;

        public bool activeInHierarchy => mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == mActiveSelf)
                return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        /// <summary>
        /// Any string is compared as it is, while Unity reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            Cloner.FillDefaults(c, 0);
            mComponents.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in mComponents)
                if (type.IsInstanceOfType(c) && c.IsAlive)
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in mComponents)
                if (c is T t && c.IsAlive)
                    return t;
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (var c in go.mComponents)
                if (c is T t && c.IsAlive)
                    list.Add(t);
            foreach (var child in go.transform.mChildren)
                Collect(child.gameObject, includeInactive, list);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject.transform;
        public override string name { get => mGameObject.name; set => mGameObject.name = value; }
        internal override bool IsAlive => !mDestroyed && mGameObject != null && !mGameObject.mDestroyed;

        public bool CompareTag(string t) => mGameObject.CompareTag(t);
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>The engine's own work when the component wakes (an AudioSource clone plays).</summary>
        internal virtual void OnWake() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (value == mEnabled)
                    return;
                mEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Engine.sCoroutines.Remove(routine);
        }
    }

    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        [SerializeField] Vector3 mLocalPosition;
        [SerializeField] Vector3 mLocalScale = new Vector3(1, 1, 1);
        [SerializeField] Vector3 mLocalEuler;

        public Transform parent { get => mParent; set => SetParent(value); }
        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }
        public Quaternion localRotation { get => new Quaternion(mLocalEuler); set => mLocalEuler = value.mEuler; }

        public Quaternion rotation
        {
            get => new Quaternion(mParent == null ? mLocalEuler : mParent.rotation.mEuler + mLocalEuler);
            set => mLocalEuler = mParent == null ? value.mEuler : value.mEuler - mParent.rotation.mEuler;
        }

        public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

        public Vector3 position
        {
            // The parent's rotation is ignored. With a parent at (1,0,0) with scale 2 and a local
            // (1,0,0), this gives (3,0,0) even when the parent is turned, while Unity rotates the
            // offset.
            get => mParent == null ? mLocalPosition : mParent.position + Vector3.Scale(mParent.lossyScale, mLocalPosition);
            set
            {
                if (mParent == null)
                {
                    mLocalPosition = value;
                    return;
                }
                Vector3 s = mParent.lossyScale;
                Vector3 d = value - mParent.position;
                mLocalPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            // The angles are added to the stored Euler values, while Unity composes rotations
            // about the object's own axes, so the two agree only for turns about one axis.
            mLocalEuler += eulers;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            mParent?.mChildren.Remove(this);
            mParent = p;
            p?.mChildren.Add(this);
            // Only the world position is kept. Rotation and scale stay local, while Unity also
            // keeps the world rotation and scale.
            if (worldPositionStays)
                position = world;
            Engine.ActiveChanged(gameObject, was);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal bool mEndOfFrame;
        internal int mFrame;
        internal float mResumeAt;
    }
}
