// Plain stand-in of the Unity engine: objects, the hierarchy and Instantiate/Destroy. Not Unity's
// code; only what the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool mDestroyed;
        internal string mName = string.Empty;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.mName : mName; }
            set { if (this is Component) ((Component)this).gameObject.mName = value; else mName = value; }
        }

        // Destroyed objects compare equal to null and are false, as in Unity.
        static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name in this stub; Unity's Object.ToString appends the type in
        /// parentheses, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            GameObject tSource = original is Component ? ((Component)original).gameObject : (GameObject)original;
            return Instantiate(original, tSource.transform.position, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        /// <summary>
        /// Clones the hierarchy with its public and [SerializeField] fields; references into the
        /// source hierarchy are pointed at the clone's own objects, and each event gets a fresh
        /// instance. Awake runs on the clone, never on a prefab.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject tSource = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<object, object> tMap = new Dictionary<object, object>();
            GameObject tClone = CloneObject(tSource, null, tMap);
            tClone.name = tSource.name + "(Clone)";
            // The rotation argument is ignored here, so the clone keeps the source's local Euler
            // angles; Unity applies the rotation that is passed in.
            tClone.transform.localPosition = position;
            foreach (KeyValuePair<object, object> tPair in tMap)
            {
                if (tPair.Key is Component && !(tPair.Key is Transform))
                    CopyFields(tPair.Key, tPair.Value, tMap);
            }
            foreach (object tObject in tMap.Values)
            {
                if (tObject is Component)
                    Engine.Wake((Component)tObject);
            }
            return (Object)tMap[original];
        }

        static GameObject CloneObject(GameObject pSource, Transform pParent, Dictionary<object, object> pMap)
        {
            GameObject tClone = new GameObject(pSource.name);
            if (pSource.transform is RectTransform)
            {
                tClone.AddComponent<RectTransform>().sizeDelta = ((RectTransform)pSource.transform).sizeDelta;
            }
            tClone.tag = pSource.tag;
            tClone.mActiveSelf = pSource.mActiveSelf;
            pMap[pSource] = tClone;
            pMap[pSource.transform] = tClone.transform;
            Transform tFrom = pSource.transform;
            Transform tTo = tClone.transform;
            tTo.SetParent(pParent, false);
            tTo.localPosition = tFrom.localPosition;
            tTo.localScale = tFrom.localScale;
            tTo.localEulerAngles = tFrom.localEulerAngles;
            foreach (Component tComponent in pSource.mComponents)
            {
                if (!(tComponent is Transform))
                    pMap[tComponent] = tClone.AddComponentQuiet(tComponent.GetType());
            }
            foreach (Transform tChild in tFrom.mChildren)
            {
                CloneObject(tChild.gameObject, tTo, pMap);
            }
            return tClone;
        }

        static void CopyFields(object pFrom, object pTo, Dictionary<object, object> pMap)
        {
            for (Type tType = pFrom.GetType(); tType != typeof(Component) && tType != null; tType = tType.BaseType)
            {
                foreach (FieldInfo tField in tType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!tField.IsPublic && tField.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (tField.IsDefined(typeof(NonSerializedAttribute)) || tField.IsInitOnly)
                        continue;
                    object tValue = tField.GetValue(pFrom);
                    object tMapped;
                    // Events become new empty instances in this stub, so listeners set up on the
                    // source are not carried over; Unity copies an event's persistent listeners to
                    // the clone.
                    if (tValue is Events.UnityEventBase)
                        tValue = Activator.CreateInstance(tValue.GetType());
                    else if (tValue != null && pMap.TryGetValue(tValue, out tMapped))
                        tValue = tMapped;
                    // Any other reference, such as a list, an array or a plain serializable class,
                    // is assigned as is and so is shared by source and clone; Unity gives the
                    // clone its own serialized copy.
                    tField.SetValue(pTo, tValue);
                }
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject tObject = target is Component ? ((Component)target).gameObject : (GameObject)target;
            tObject.transform.root.gameObject.mDontDestroy = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mIsPrefab;
        internal bool mDontDestroy;
        Transform mTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.Register(this);
            foreach (Type tType in components)
            {
                AddComponent(tType);
            }
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActiveSelf = value;
            if (value)
                Engine.WakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component tComponent = AddComponentQuiet(componentType);
            Engine.Wake(tComponent);
            return tComponent;
        }

        internal Component AddComponentQuiet(Type pType)
        {
            if (pType == typeof(RectTransform))
            {
                if (!(mTransform is RectTransform))
                {
                    RectTransform tRect = new RectTransform();
                    tRect.TakeOver(mTransform);
                    mComponents[mComponents.IndexOf(mTransform)] = tRect;
                    mTransform = tRect;
                }
                return mTransform;
            }
            Component tComponent = (Component)Activator.CreateInstance(pType, true);
            tComponent.mGameObject = this;
            mComponents.Add(tComponent);
            return tComponent;
        }

        public T GetComponent<T>()
        {
            foreach (Component tComponent in mComponents)
            {
                if (tComponent is T && !tComponent.mDestroyed)
                    return (T)(object)tComponent;
            }
            return default(T);
        }

        /// <summary>Calls the method on every component that has it, as Unity does.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component tComponent in mComponents.ToArray())
            {
                Engine.Call(tComponent, methodName, value);
            }
        }

        /// <summary>A name, or a path "a/b" from a root down; active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] tParts = name.Split(new char[] { '/' }, 2);
            foreach (GameObject tObject in Engine.Objects)
            {
                if (tObject.name != tParts[0] || !tObject.activeInHierarchy)
                    continue;
                if (tParts.Length == 1)
                    return tObject;
                Transform tFound = tObject.transform.Find(tParts[1]);
                if (tFound != null && tFound.gameObject.activeInHierarchy)
                    return tFound.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] tFound = FindGameObjectsWithTag(tag);
            return tFound.Length > 0 ? tFound[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined just yields an empty array in this stub, unlike Unity,
            // which throws a UnityException.
            List<GameObject> tList = new List<GameObject>();
            foreach (GameObject tObject in Engine.Objects)
            {
                if (tObject.tag == tag && tObject.activeInHierarchy)
                    tList.Add(tObject);
            }
            return tList.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken;
        internal bool mStarted;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal float mResumeTime;
    }

    public class WaitForSeconds
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once, then on from frame to frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine tCoroutine = new Coroutine();
            tCoroutine.mOwner = this;
            tCoroutine.mRoutine = routine;
            Engine.Step(tCoroutine);
            return tCoroutine;
        }
    }

    /// <summary>
    /// World values are the parent's plus the parent's scale times the local ones; rotation turns
    /// only the object itself.
    /// </summary>
    public class Transform : Component
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition;
        internal Vector3 mLocalScale = Vector3.one;
        internal Vector3 mLocalEuler;

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Vector3 localEulerAngles { get { return mLocalEuler; } set { mLocalEuler = value; } }
        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }
        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.position + Vector3.Scale(mParent.lossyScale, mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : Divide(value - mParent.position, mParent.lossyScale); }
        }
        public Vector3 eulerAngles
        {
            get { return mParent == null ? mLocalEuler : mParent.eulerAngles + mLocalEuler; }
            set { mLocalEuler = mParent == null ? value : value - mParent.eulerAngles; }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 tPosition = position;
            Vector3 tScale = lossyScale;
            Vector3 tEuler = eulerAngles;
            if (mParent != null)
                mParent.mChildren.Remove(this);
            mParent = p;
            if (p != null)
                p.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = tPosition;
                mLocalScale = p == null ? tScale : Divide(tScale, p.lossyScale);
                eulerAngles = tEuler;
            }
        }

        /// <summary>A child name or a path "a/b"; finds inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform tCurrent = this;
            foreach (string tPart in n.Split('/'))
            {
                Transform tNext = null;
                foreach (Transform tChild in tCurrent.mChildren)
                {
                    if (tChild.name == tPart && !tChild.mDestroyed)
                    {
                        tNext = tChild;
                        break;
                    }
                }
                if (tNext == null)
                    return null;
                tCurrent = tNext;
            }
            return tCurrent;
        }

        internal void TakeOver(Transform pOld)
        {
            mGameObject = pOld.mGameObject;
            mLocalPosition = pOld.mLocalPosition;
            mLocalScale = pOld.mLocalScale;
            mLocalEuler = pOld.mLocalEuler;
            mChildren = pOld.mChildren;
            foreach (Transform tChild in mChildren)
                tChild.mParent = this;
            mParent = pOld.mParent;
            if (mParent != null)
                mParent.mChildren[mParent.mChildren.IndexOf(pOld)] = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect { get { Rect tRect = new Rect(); tRect.width = sizeDelta.x; tRect.height = sizeDelta.y; return tRect; } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }
}
