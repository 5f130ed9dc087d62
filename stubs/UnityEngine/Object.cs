// Stand-in for Unity (UnityEngine): objects, components, transforms and script behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string aMessage) : base(aMessage) { }
    }

    public class Object
    {
        internal bool mIsDestroyed;
        private string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }

        private static bool IsNull(Object aObject)
        {
            return ReferenceEquals(aObject, null) || aObject.mIsDestroyed;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object aObject) { return !IsNull(aObject); }

        public override bool Equals(object other)
        {
            return other == null ? IsNull(this) : ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object aObject)
        {
            if (!IsNull(aObject))
            {
                EngineHost.mDestroyQueue.Add(aObject);
            }
        }

        public static void DestroyImmediate(Object aObject)
        {
            if (!IsNull(aObject))
            {
                EngineHost.DestroyNow(aObject);
            }
        }

        /// <summary>
        /// Unlike Unity, which copies every component and child of the original, this stub builds a
        /// fresh GameObject with only the name plus "(Clone)", the tag, the active flag and the
        /// parent, and handles only a GameObject original.
        /// </summary>
        public static T Instantiate<T>(T aOriginal, Transform aParent) where T : Object
        {
            GameObject original = aOriginal as GameObject;
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(aParent);
            return copy as T;
        }

        public static void DontDestroyOnLoad(Object aObject)
        {
            GameObject gameObject = aObject is Component ? ((Component)aObject).gameObject : aObject as GameObject;
            gameObject.mIsKept = true;
        }

        public static void print(object aMessage) { Debug.Log(aMessage); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mIsActive = true;
        internal bool mIsKept;
        private readonly RectTransform mTransform;

        public string tag = "Untagged";

        public GameObject(string aName) : this(aName, true) { }

        internal GameObject(string aName, bool aIsInScene)
        {
            name = aName;
            mTransform = new RectTransform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (aIsInScene)
            {
                EngineHost.mObjects.Add(this);
            }
        }

        public Transform transform { get { return mTransform; } }

        public bool activeSelf { get { return mIsActive; } }

        public bool activeInHierarchy
        {
            get { return mIsActive && (ReferenceEquals(mTransform.parent, null) || mTransform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>As in Unity, a destroyed object refuses, and the scripts it turns off are told OnDisable.</summary>
        public void SetActive(bool aValue)
        {
            if (mIsDestroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            List<MonoBehaviour> live = EngineHost.LiveBehaviours();
            mIsActive = aValue;
            EngineHost.TellDisabled(live);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Attaches a new component; a script's Awake runs at once.</summary>
        public Component AddComponent(Type aType)
        {
            Component component = (Component)Activator.CreateInstance(aType, true);
            component.mGameObject = this;
            mComponents.Add(component);
            // Unity holds back Awake on an inactive object until it is activated, then follows it
            // with OnEnable; this stub calls Awake at once whatever the object's state, and calls
            // only Awake.
            if (component is MonoBehaviour)
            {
                EngineHost.mBehaviours.Add((MonoBehaviour)component);
                EngineHost.CallMessage((MonoBehaviour)component, "Awake");
            }
            return component;
        }

        private Component FindComponent(Type aType)
        {
            foreach (Component component in mComponents)
            {
                if (aType.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// This object's own components are searched even when it is inactive, while Unity's search
        /// without aIncludeInactive skips an inactive object, itself included, and gives null
        /// instead of attaching one when nothing matches.
        /// </summary>
        private Component FindInChildren(Type aType, bool aIncludeInactive)
        {
            Component component = FindComponent(aType);
            for (int i = 0; component == null && i < mTransform.mChildren.Count; i++)
            {
                GameObject child = mTransform.mChildren[i].gameObject;
                component = aIncludeInactive || child.mIsActive ? child.FindInChildren(aType, aIncludeInactive) : null;
            }
            return component;
        }

        /// <summary>The component of that type on this object; the scene is not written, so a missing one is attached.</summary>
        public T GetComponent<T>() { return (T)(object)(FindComponent(typeof(T)) ?? AddComponent(typeof(T))); }

        public bool TryGetComponent<T>(out T aComponent)
        {
            aComponent = (T)(object)FindComponent(typeof(T));
            return aComponent != null;
        }

        public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }

        public Component GetComponent(string aTypeName)
        {
            foreach (Component component in mComponents)
            {
                if (component.GetType().Name == aTypeName)
                {
                    return component;
                }
            }
            // Unity returns null when no component of that name is attached; this stub attaches a
            // new one whenever the name resolves to a type in this assembly.
            Type type = typeof(Object).Assembly.GetType("UnityEngine." + aTypeName) ?? typeof(Object).Assembly.GetType(aTypeName);
            return type == null ? null : AddComponent(type);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        /// <summary>This object, then its children: inactive ones only with aIncludeInactive. A missing one is attached.</summary>
        public T GetComponentInChildren<T>(bool aIncludeInactive) { return (T)(object)(FindInChildren(typeof(T), aIncludeInactive) ?? AddComponent(typeof(T))); }

        /// <summary>
        /// The first object of that name active in its hierarchy; null when all of that name are
        /// inactive; a new object when none of that name exists, since the scenes are not written.
        /// </summary>
        public static GameObject Find(string aName)
        {
            return EngineHost.FindOrCreate(aName, delegate (GameObject o) { return o.name == aName; }, delegate (GameObject o) { o.name = aName; });
        }

        public static GameObject FindGameObjectWithTag(string aTag)
        {
            return EngineHost.FindOrCreate(aTag, delegate (GameObject o) { return o.tag == aTag; }, delegate (GameObject o) { o.tag = aTag; });
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject == null ? GetType().Name : mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Coroutine : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool mIsStarted;

        public Coroutine StartCoroutine(IEnumerator aRoutine)
        {
            EngineHost.StartRoutine(this, aRoutine);
            return new Coroutine();
        }

        /// <summary>Starts a method of this script by name, private ones too.</summary>
        public Coroutine StartCoroutine(string aMethodName)
        {
            MethodInfo method = GetType().GetMethod(aMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator aRoutine)
        {
            EngineHost.StopRoutine(this, aRoutine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Transform mParent;
        private Vector3 mLocalPosition;

        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return mParent; } set { SetParent(value); } }

        public void SetParent(Transform aParent)
        {
            Vector3 worldPosition = position;
            if (!ReferenceEquals(mParent, null))
            {
                mParent.mChildren.Remove(this);
            }
            mParent = aParent;
            if (!ReferenceEquals(aParent, null))
            {
                aParent.mChildren.Add(this);
            }
            position = worldPosition;
        }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }

        /// <summary>
        /// Unlike Unity, the parent's rotation and scale are not applied, and the rotation field
        /// moves nothing.
        /// </summary>
        public Vector3 position
        {
            get { return ReferenceEquals(mParent, null) ? mLocalPosition : mParent.position + mLocalPosition; }
            set { mLocalPosition = ReferenceEquals(mParent, null) ? value : value - mParent.position; }
        }

        public void SetAsLastSibling()
        {
            if (!ReferenceEquals(mParent, null))
            {
                mParent.mChildren.Remove(this);
                mParent.mChildren.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>The x and y of the position.</summary>
        public Vector2 anchoredPosition
        {
            // Unity measures anchoredPosition from the anchors within the parent; here anchors and
            // pivot play no part and the world position is returned.
            get { return position; }
            set { position = new Vector3(value.x, value.y, position.z); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float aSeconds) { mSeconds = aSeconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
