// Stand-in only (no such class in UnityEngine), written for this project: the engine's player loop, scene loads and
// object lifetimes, driven by the host and the tests. Messages are found by name on each component's class; after
// LateUpdate each enabled camera "renders" (nothing is drawn) and the scripts on its object get OnPostRender.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // set by the game's start code; builds the named scene's GameObjects; false = no such scene
        public static Func<string, bool> SceneComposer;
        // set by the game's start code: makes the asset at a Resources path (a prefab with its parts); null = a blank one
        public static Func<string, Object> ResourceComposer;
        // fixed step per frame (scaled by Time.timeScale for deltaTime)
        public static float FrameTime = 1f / 30f;
        // Application.Quit was called
        public static bool QuitRequested;
        // fired after a scene is composed and woken
        public static event Action<string> LevelLoaded;
        // the system clipboard: Ctrl+V (or Cmd+V) pastes it at the end of the IMGUI text field drawn in that frame
        public static string Clipboard = "";
        // the texts the immediate-mode GUI drew in the last frame (boxes, labels, text fields), for the host's screen print
        public static readonly List<string> GUITexts = new List<string>();
        static readonly List<string> s_GUIClicks = new List<string>();
        static readonly List<string> s_GUIClicking = new List<string>();

        // a mouse click on the immediate-mode GUI button with this caption, in the next frame's OnGUI pass
        public static void ClickGUI(string caption) { s_GUIClicks.Add(caption); }

        internal static bool GUIClicked(string caption) { return s_GUIClicking.Remove(caption); }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<string, int> s_LevelIndex = new Dictionary<string, int>();
        static string s_PendingLoad;
        static bool s_Composing;        // Awake/OnEnable wait until the scene is composed
        static bool s_AnyDestroyed;
        static bool s_FirstLoadDone;   // the first scene played gets no OnLevelWasLoaded, as in the engine
        static double s_FixedTime;

        // all live GameObjects in the scene (roots and children), in creation order
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject go in s_Objects)
                    if (!go.m_Destroyed && go.InScene) list.Add(go);
                return list;
            }
        }

        // a template GameObject outside the scene (a prefab): it gets no messages and Find does not see it
        public static GameObject MakePrefab(string name)
        {
            var go = new GameObject(name);
            go.m_Prefab = true;
            return go;
        }

        public static void Reset(string dataPath)
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            foreach (Coroutine c in s_Coroutines) c.m_Done = true;
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            s_LevelIndex.Clear();
            s_PendingLoad = null;
            s_Composing = false;
            s_AnyDestroyed = false;
            s_FirstLoadDone = false;
            s_FixedTime = 0;
            QuitRequested = false;
            Clipboard = "";
            GUITexts.Clear();
            s_GUIClicks.Clear();
            s_GUIClicking.Clear();
            Time.Reset();
            Input.Reset();
            Random.seed = 0;
            Application.s_DataPath = dataPath;
            Application.s_DataPathMade = false;
            Application.loadedLevelName = "";
            PlayerPrefs.s_Prefs = null;
            Resources.s_Cache.Clear();
            Rigidbody.s_Bodies.Clear();
            Collider.s_All.Clear();
            Physics.Reset();
        }

        public static void Start(string scene)
        {
            Application.LoadLevel(scene);
            LoadPending();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void SetKey(KeyCode key, bool down) { Input.s_Events.Add(new KeyValuePair<KeyCode, bool>(key, down)); }

        public static void SetMouse(float x, float y) { Input.s_Mouse = new Vector3(x, y, 0f); }

        internal static string Drawn(string text)
        {
            if (!string.IsNullOrEmpty(text)) GUITexts.Add(text);
            return text;
        }

        internal static string Pasted(string text)
        {
            bool ctrl = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
            return ctrl && Input.GetKeyDown(KeyCode.V) ? text + Clipboard : text;
        }

        // one frame
        public static void Step()
        {
            LoadPending();
            Time.BeginFrame();
            Input.BeginFrame();

            RunStarts();
            float fdt = Time.fixedDeltaTime;
            if (fdt > 0f)
            {
                int max = Math.Max(1, (int)Math.Ceiling(Time.maximumDeltaTime / fdt));
                for (int n = 0; s_FixedTime + fdt <= Time.s_Time + 1e-7; n++)
                {
                    if (n == max) { s_FixedTime = Time.s_Time; break; }
                    s_FixedTime += fdt;
                    Time.s_FixedTime = s_FixedTime;
                    Time.s_InFixed = true;
                    RunStarts();
                    RunMessage(Messages.FixedUpdateIndex);
                    Physics.Simulate(fdt);
                    Time.s_InFixed = false;
                }
            }
            RunStarts();
            RunMessage(Messages.UpdateIndex);
            RunCoroutines();
            RunMessage(Messages.LateUpdateIndex);
            RunPostRender();
            GUITexts.Clear();
            s_GUIClicking.AddRange(s_GUIClicks);
            s_GUIClicks.Clear();
            // OnGUI is sent once a frame here, while Unity calls it several times a frame, once
            // for each GUI event such as layout and repaint.
            RunMessage(Messages.OnGUIIndex);
            s_GUIClicking.Clear();
            DestroyPending();
            LoadPending();
            Compact();
            Input.EndFrame();
        }

        // ---- messages ----

        internal sealed class Messages
        {
            internal const int FixedUpdateIndex = 0, UpdateIndex = 1, LateUpdateIndex = 2, OnGUIIndex = 3;
            /// <summary>
            /// No slot exists for OnCollisionExit, so Messages never finds it, although Unity sends
            /// OnCollisionExit when a collision ends.
            /// </summary>
            internal const int TriggerEnter = 0, TriggerStay = 1, TriggerExit = 2, CollisionEnter = 3, CollisionStay = 4;
            static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

            internal MethodInfo Awake, OnEnable, Start, OnDisable, OnDestroy, OnLevelWasLoaded, OnPostRender;
            internal readonly MethodInfo[] Loop = new MethodInfo[4];
            internal readonly MethodInfo[] Contact = new MethodInfo[5];

            internal static Messages For(Type type)
            {
                Messages m;
                if (s_Cache.TryGetValue(type, out m)) return m;
                m = new Messages();
                m.Awake = Find(type, "Awake", false);
                m.OnEnable = Find(type, "OnEnable", false);
                m.Start = Find(type, "Start", false);
                m.OnDisable = Find(type, "OnDisable", false);
                m.OnDestroy = Find(type, "OnDestroy", false);
                m.OnLevelWasLoaded = Find(type, "OnLevelWasLoaded", true);
                m.OnPostRender = Find(type, "OnPostRender", false);
                m.Loop[FixedUpdateIndex] = Find(type, "FixedUpdate", false);
                m.Loop[UpdateIndex] = Find(type, "Update", false);
                m.Loop[LateUpdateIndex] = Find(type, "LateUpdate", false);
                m.Loop[OnGUIIndex] = Find(type, "OnGUI", false);
                m.Contact[TriggerEnter] = Find(type, "OnTriggerEnter", false, typeof(Collider));
                m.Contact[TriggerStay] = Find(type, "OnTriggerStay", false, typeof(Collider));
                m.Contact[TriggerExit] = Find(type, "OnTriggerExit", false, typeof(Collider));
                m.Contact[CollisionEnter] = Find(type, "OnCollisionEnter", false, typeof(Collision));
                m.Contact[CollisionStay] = Find(type, "OnCollisionStay", false, typeof(Collision));
                s_Cache[type] = m;
                return m;
            }

            // public or not, inherited ok; the stand-in's own MonoBehaviour is not searched; no parameter, or one int
            // (intArgAllowed) or one of the type given
            static MethodInfo Find(Type type, string name, bool intArgAllowed, Type arg = null)
            {
                if (intArgAllowed) arg = typeof(int);
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(flags))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                        ParameterInfo[] ps = mi.GetParameters();
                        if (ps.Length == 0 || (arg != null && ps.Length == 1 && ps[0].ParameterType == arg)) return mi;
                    }
                }
                return null;
            }
        }

        static void Send(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            try
            {
                // The return value is dropped. Unity runs a Start, trigger or collision message
                // that returns IEnumerator as a coroutine, but here such a method's iterator body
                // never runs, because nothing calls MoveNext on it.
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        // a trigger or collision message to the scripts on the object, disabled ones too, as the engine sends them
        internal static void SendContact(GameObject go, int message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed || !mb.m_Awoken) continue;
                MethodInfo m = mb.m_Messages.Contact[message];
                if (m != null) Send(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
        }

        // as the engine logs an exception from a script: type and message, then where it was thrown
        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string top = "";
            if (e.StackTrace != null)
            {
                string[] lines = e.StackTrace.Split('\n');
                if (lines.Length > 0) top = lines[0].Trim();
            }
            // Only the first line of the stack trace is printed after the type and message,
            // whereas Unity's log carries the whole trace.
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (top.Length > 0 ? "\n  " + top : ""));
        }

        static void RunMessage(int index)
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState) continue;
                MethodInfo m = mb.m_Messages.Loop[index];
                if (m != null) Send(mb, m);
            }
        }

        // after each enabled camera has rendered: OnPostRender to the enabled scripts on its object
        static void RunPostRender()
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState || mb.m_Messages.OnPostRender == null) continue;
                Camera cam = mb.m_GameObject.GetComponent<Camera>();
                if (cam != null && cam.enabled) Send(mb, mb.m_Messages.OnPostRender);
            }
        }

        // Start once, before the first Update, for awake, active and enabled behaviours
        static void RunStarts()
        {
            bool any = true;
            while (any && s_StartQueue.Count > 0)
            {
                any = false;
                List<MonoBehaviour> queue = s_StartQueue;
                s_StartQueue = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in queue)
                {
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_EnabledState) { s_StartQueue.Add(mb); continue; }
                    mb.m_Started = true;
                    any = true;
                    Send(mb, mb.m_Messages.Start);
                }
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) return null;
            if (type == typeof(Transform)) return go.m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour) UpdateBehaviour((MonoBehaviour)c);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.m_Messages = Messages.For(mb.GetType());
                s_Behaviours.Add(mb);
            }
        }

        static bool IsLive(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            return !mb.m_Destroyed && !go.m_Destroyed && go.activeInHierarchy && go.InScene;
        }

        // Awake when first live, then OnEnable/OnDisable as active and enabled change
        internal static void UpdateBehaviour(MonoBehaviour mb)
        {
            if (s_Composing) return;
            if (!IsLive(mb))
            {
                StopCoroutines(mb);
                if (mb.m_EnabledState)
                {
                    mb.m_EnabledState = false;
                    Send(mb, mb.m_Messages.OnDisable);
                }
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_StartQueue.Add(mb);
                Send(mb, mb.m_Messages.Awake);
                if (!IsLive(mb)) return;
            }
            if (mb.m_Enabled && !mb.m_EnabledState)
            {
                mb.m_EnabledState = true;
                Send(mb, mb.m_Messages.OnEnable);
            }
            else if (!mb.m_Enabled && mb.m_EnabledState)
            {
                mb.m_EnabledState = false;
                Send(mb, mb.m_Messages.OnDisable);
            }
        }

        // after a change of active state, parent or prefab flag
        internal static void RefreshTree(GameObject go)
        {
            if (s_Composing || (object)go == null) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour) UpdateBehaviour((MonoBehaviour)c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            s_ToDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object[] list = s_ToDestroy.ToArray();
                s_ToDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            s_AnyDestroyed = true;
            if (obj is GameObject)
            {
                var go = (GameObject)obj;
                Transform p = go.m_Transform.m_Parent;
                if ((object)p != null) p.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Console.WriteLine("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component)
            {
                var c = (Component)obj;
                c.m_GameObject.m_Components.Remove(c);
                DestroyComponent(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
        }

        static void DestroyComponent(Component c)
        {
            c.m_Destroyed = true;
            var mb = c as MonoBehaviour;
            if ((object)mb == null) return;
            StopCoroutines(mb);
            if (mb.m_EnabledState)
            {
                mb.m_EnabledState = false;
                Send(mb, mb.m_Messages.OnDisable);
            }
            if (mb.m_Awoken) Send(mb, mb.m_Messages.OnDestroy);
        }

        static void Compact()
        {
            if (!s_AnyDestroyed) return;
            s_AnyDestroyed = false;
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_StartQueue.RemoveAll(b => b.m_Destroyed);
        }

        // ---- Instantiate ----

        static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component) source = ((Component)original).m_GameObject;
            if ((object)source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);

            root.name = source.name + "(Clone)";
            Transform rt = root.m_Transform, st = source.m_Transform;
            rt.m_LocalPosition = placed ? position : st.position;
            rt.m_LocalRotation = placed ? rotation : st.rotation;
            rt.m_LocalScale = st.m_LocalScale;
            RefreshTree(root);
            if (original is Component)
            {
                Object result;
                return map.TryGetValue(original, out result) ? result : null;
            }
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            Transform t = go.m_Transform, s = src.m_Transform;
            map[s] = t;
            t.m_LocalPosition = s.m_LocalPosition;
            t.m_LocalRotation = s.m_LocalRotation;
            t.m_LocalScale = s.m_LocalScale;
            t.m_Moved = ++Transform.s_Moves;   // newer than any box a copied collider brings along
            if ((object)parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)NewInstance(c.GetType());
                Attach(go, copy);
                if (copy is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in s.m_Children)
                if (!child.m_Destroyed) CloneTree(child.m_GameObject, t, map, pairs);
            return go;
        }

        // The fields the engine copies: for the game's scripts and data classes the serialized ones (public, not readonly,
        // not [NonSerialized], of a type the engine serializes); for the stand-in's own classes every field but delegates
        // (they stand for the engine's native state).
        static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] result;
            if (s_CopiedFields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            Assembly stubs = typeof(Object).Assembly;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool native = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // A non-public field of a game type is never copied here, whatever its
                    // attributes, whereas Unity also copies private fields marked SerializeField.
                    if (!native && (!f.IsPublic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serialized(f.FieldType))) continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_CopiedFields[type] = result;
            return result;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // a field type the engine's serializer keeps (no dictionaries, no nested arrays or lists)
        static bool Serialized(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Serialized(e);
            }
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
        }

        // references into the copied hierarchy point at the copies; arrays, lists and serializable data objects are
        // copied (data objects to the engine's depth limit of 7); other references are shared
        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null is copied as null. Unity's serializer does not keep null in a serialized
            // array, list or serializable-class field, and the clone gets an empty array or list
            // or a new instance instead.
            if (value == null || value is string) return value;
            var o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                Type et = type.GetElementType();
                if (array.Rank == 1 && !et.IsValueType && et != typeof(string))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth), i);
                return copy;
            }
            if (IsList(type))
            {
                var src = (IList)value;
                var copy = (IList)Activator.CreateInstance(type, src.Count);
                foreach (object item in src) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth < 7 && !(value is Delegate) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object copy = NewInstance(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!IsLive(owner))
            {
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            owner.m_HasCoroutines = true;
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.m_Done) return;
            if (!more) { Finish(c); return; }

            object y = c.m_Routine.Current;
            // Any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator waits one
            // frame and resumes in the next RunCoroutines, after Update. Unity resumes
            // WaitForFixedUpdate after the physics step and WaitForEndOfFrame after rendering.
            c.m_Wait = Coroutine.Wait.Frame;
            c.m_ResumeFrame = Time.frameCount + 1;
            Coroutine other = y as Coroutine;
            if (y is WaitForSeconds)
            {
                c.m_Wait = Coroutine.Wait.Seconds;
                c.m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is IEnumerator)
            {
                other = StartCoroutine(c.m_Owner, (IEnumerator)y);
            }
            if (other != null && !other.m_Done)
            {
                c.m_Wait = Coroutine.Wait.Routine;
                c.m_WaitFor = other;
                if (other.m_Waiters == null) other.m_Waiters = new List<Coroutine>();
                other.m_Waiters.Add(c);
            }
        }

        // a coroutine waiting for this one goes on at once
        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            if (c.m_Waiters == null) return;
            foreach (Coroutine w in c.m_Waiters)
            {
                if (w.m_Done || w.m_Wait != Coroutine.Wait.Routine || w.m_WaitFor != c) continue;
                if (!IsLive(w.m_Owner)) { w.m_Done = true; continue; }
                w.m_WaitFor = null;
                Advance(w);
            }
            c.m_Waiters = null;
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            if (!mb.m_HasCoroutines) return;
            mb.m_HasCoroutines = false;
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == (object)mb) c.m_Done = true;
        }

        static void RunCoroutines()
        {
            int count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (c.m_Done) continue;
                if (!IsLive(c.m_Owner)) { c.m_Done = true; continue; }
                bool ready;
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.Seconds:
                        ready = Time.frameCount >= c.m_ResumeFrame && Time.s_Time + 1e-6 >= c.m_ResumeTime;
                        break;
                    case Coroutine.Wait.Routine:
                        ready = c.m_WaitFor.m_Done;
                        break;
                    default:
                        ready = Time.frameCount >= c.m_ResumeFrame;
                        break;
                }
                if (ready) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- scene loads ----

        internal static void QueueLoad(string name) { s_PendingLoad = name; }

        static void LoadPending()
        {
            if (s_PendingLoad == null) return;
            string name = s_PendingLoad;
            s_PendingLoad = null;
            Load(name);
        }

        // compose the new scene with messages held back, then destroy the old one (but DontDestroyOnLoad objects),
        // then wake the new one: Awake/OnEnable, then OnLevelWasLoaded
        static void Load(string name)
        {
            var oldRoots = new List<GameObject>();
            foreach (GameObject go in s_Objects)
                if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_DontDestroy && go.InScene) oldRoots.Add(go);
            int firstNew = s_Objects.Count;
            string oldName = Application.loadedLevelName;
            Application.loadedLevelName = name;
            bool loaded;
            s_Composing = true;
            try
            {
                loaded = SceneComposer != null && SceneComposer(name);
            }
            catch (Exception e)
            {
                LogException(e);
                loaded = true;
            }
            finally
            {
                s_Composing = false;
            }

            if (!loaded)
            {
                for (int i = firstNew; i < s_Objects.Count; i++)
                {
                    GameObject go = s_Objects[i];
                    go.m_Destroyed = true;
                    foreach (Component c in go.m_Components) c.m_Destroyed = true;
                }
                s_AnyDestroyed = true;
                Application.loadedLevelName = oldName;
                Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }

            foreach (GameObject go in oldRoots) DestroyNow(go);
            int level;
            // Unity's OnLevelWasLoaded receives the scene's index in the build settings. Here the
            // index is the order in which scene names were first loaded since Reset: the first
            // scene gets 0 and the next new name gets 1.
            if (!s_LevelIndex.TryGetValue(name, out level))
            {
                level = s_LevelIndex.Count;
                s_LevelIndex[name] = level;
            }

            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null) RefreshTree(go);

            object[] args = { level };
            bool first = !s_FirstLoadDone;
            s_FirstLoadDone = true;
            foreach (MonoBehaviour mb in first ? new MonoBehaviour[0] : s_Behaviours.ToArray())
            {
                MethodInfo m = mb.m_Messages.OnLevelWasLoaded;
                if (m == null || !mb.m_EnabledState || mb.m_Destroyed) continue;
                Send(mb, m, m.GetParameters().Length == 1 ? args : null);
            }
            if (LevelLoaded != null) LevelLoaded(name);
        }
    }
}
