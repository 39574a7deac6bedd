// Stand-in for the Unity player's own machinery, which the game never calls: the frame loop,
// blank prefabs filled from the parts list (src/Resources/Parts.txt), and Instantiate's copying.
// Host is the stand-in-only entry that the console player and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static Dictionary<(Type, string), MethodInfo> s_Lifecycle = new Dictionary<(Type, string), MethodInfo>();
        private static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>
        /// Exceptions thrown by lifecycle methods; the player logs them and goes on, as Unity does.
        /// </summary>
        public static List<Exception> errors = new List<Exception>();

        public static event Action onReset;

        /// <summary>
        /// Runs one frame of the given length: Start, then Update, on each active behaviour, then
        /// the coroutines that are due.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.s_Time += deltaTime;
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Destroyed || behaviour.gameObject.isAsset || !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                if (!behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Safely(() => behaviour.Call("Start"));
                }
                if (!behaviour.m_Destroyed && behaviour.isActiveAndEnabled)
                {
                    Safely(behaviour.RunUpdate);
                }
            }
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                MonoBehaviour owner = coroutine.m_Owner;
                // A coroutine ends here as soon as its owner is disabled, not only when the
                // owner's object goes inactive or is destroyed; Unity keeps a disabled behaviour's
                // coroutines running and stops them only on deactivation or destruction.
                if (owner == null || !owner.isActiveAndEnabled)
                {
                    coroutine.m_Done = true;
                }
                if (!coroutine.m_Done && coroutine.m_LastStepFrame < Time.frameCount && Time.s_Time + 1e-4 >= coroutine.m_ResumeAt)
                {
                    Safely(coroutine.Step);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Input.s_KeysDown.Clear();
        }

        /// <summary>
        /// Runs frames of 1/30 s for the given seconds.
        /// </summary>
        public static void Wait(float seconds)
        {
            long frames = (long)Math.Round(seconds * 30);
            for (long i = 0; i < frames; i++)
            {
                RunFrame(1f / 30);
            }
        }

        /// <summary>
        /// The key counts as pressed in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_KeysDown.Add(key);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Destroyed && behaviour.isActiveAndEnabled)
                {
                    Safely(() => behaviour.Call("OnApplicationQuit"));
                }
            }
        }

        /// <summary>
        /// Destroys the whole scene and clears every stand-in's state, for a new start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent is null)
                {
                    Object.Destroy(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            errors.Clear();
            Time.s_Time = 0;
            Time.frameCount = 0;
            onReset?.Invoke();
        }

        public static IEnumerable<GameObject> sceneObjects
        {
            get { return s_Objects.Where(go => !go.m_Destroyed && !go.isAsset).ToArray(); }
        }

        public static string PathOf(Transform transform)
        {
            return transform.m_Parent is null ? transform.name : PathOf(transform.m_Parent) + "/" + transform.name;
        }

        public static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out Type found))
            {
                found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                s_Types[name] = found;
            }
            return found;
        }

        internal static MethodInfo FindLifecycle(Type type, string name)
        {
            if (!s_Lifecycle.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Lifecycle[(type, name)] = found;
            }
            return found;
        }

        private static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                errors.Add(e);
                Console.Error.WriteLine(e);
            }
        }
    }

    /// <summary>
    /// The parts list: one row a prefab or asset part that serialized fields cannot show.
    /// Columns: owner (a component type or an asset name), kind (child, count, hidden, component,
    /// material), name, type, value.
    /// </summary>
    internal static class Parts
    {
        private static List<string[]> s_Rows;

        private static IEnumerable<string[]> Rows(string owner, string kind)
        {
            if (s_Rows == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Parts.txt");
                s_Rows = File.ReadAllLines(file).Skip(1).Where(l => l.Trim().Length > 0)
                    .Select(l => l.Split('\t').Concat(new[] { "", "", "", "" }).ToArray()).ToList();
            }
            return s_Rows.Where(r => r[0] == owner && r[1] == kind);
        }

        internal static bool IsMaterial(string asset)
        {
            return Rows(asset, "material").Any();
        }

        internal static GameObject MakePrefab(string asset)
        {
            GameObject prefab = new GameObject(asset, true);
            foreach (string[] row in Rows(asset, "component"))
            {
                prefab.AddComponent(Host.FindType(row[3]));
            }
            return prefab;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each null part field a new child named after it, carrying the field's type, as a
        /// prefab would hold it; then adds the rows the parts list has for this component type.
        /// </summary>
        internal static void FillBlankFields(Component component)
        {
            string owner = component.GetType().Name;
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (IsPart(type))
                {
                    field.SetValue(component, MakePart(component, field.Name, type));
                }
                else if (type.IsArray && IsPart(type.GetElementType()) || type.IsGenericType && typeof(IList).IsAssignableFrom(type) && IsPart(type.GetGenericArguments()[0]))
                {
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    int count = Rows(owner, "count").Where(r => r[2] == field.Name).Select(r => int.Parse(r[4])).FirstOrDefault();
                    IList parts = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < count; i++)
                    {
                        Object part = MakePart(component, field.Name + i, element);
                        if (type.IsArray)
                        {
                            parts[i] = part;
                        }
                        else
                        {
                            parts.Add(part);
                        }
                    }
                    field.SetValue(component, parts);
                }
            }
            foreach (string[] row in Rows(owner, "child"))
            {
                Component child = (Component)MakePart(component, row[2], Host.FindType(row[3]));
                if (row[4].Length > 0)
                {
                    string[] setting = row[4].Split('=');
                    FieldInfo field = SerializedFields(child.GetType()).First(f => f.Name == setting[0]);
                    field.SetValue(child, Convert.ChangeType(setting[1], field.FieldType));
                }
            }
            foreach (string[] row in Rows(owner, "hidden"))
            {
                object part = SerializedFields(component.GetType()).First(f => f.Name == row[2]).GetValue(component);
                (part as GameObject ?? ((Component)part).gameObject).SetActive(false);
            }
        }

        private static bool IsPart(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
        }

        private static Object MakePart(Component owner, string name, Type type)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject))
            {
                return child;
            }
            return typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
        }
    }

    /// <summary>
    /// Instantiate's copy: the objects, their transforms and components, and the serialized fields,
    /// with references into the original pointed at the copy.
    /// </summary>
    internal static class Cloner
    {
        internal static bool s_Cloning;

        internal static GameObject CloneTree(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            s_Cloning = true;
            try
            {
                copy = CopyObject(original, parent, map);
            }
            finally
            {
                s_Cloning = false;
            }
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, (Component)pair.Value, map);
                }
            }
            foreach (Object copied in map.Values.ToArray())
            {
                (copied as Component)?.OnAdded();
            }
            return copy;
        }

        private static GameObject CopyObject(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            RectTransform from = (RectTransform)original.transform;
            RectTransform to = (RectTransform)copy.transform;
            to.SetParent(parent, false);
            // Only the local position, rotation, scale and size delta reach the copy's transform;
            // Unity's Instantiate copies every RectTransform setting, the anchors and pivot among
            // them.
            to.localPosition = from.localPosition;
            to.localEulerAngles = from.localEulerAngles;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            map[original] = copy;
            map[from] = to;
            foreach (Component component in original.m_Components.Skip(1))
            {
                Component added = copy.GetComponent(component.GetType()) is Component existing && !map.Values.Contains(existing)
                    ? existing : copy.AddComponent(component.GetType());
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)added).m_Enabled = behaviour.m_Enabled;
                }
                map[component] = added;
            }
            foreach (Transform child in from.m_Children)
            {
                CopyObject(child.gameObject, to, map);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Parts.SerializedFields(from.GetType()))
            {
                object value = field.GetValue(from);
                if (value is Array array)
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                    field.SetValue(to, copy);
                }
                else if (value is IList list)
                {
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(Remap(item, map));
                    }
                    field.SetValue(to, copy);
                }
                else if (value == null || value is Object || value is string || value.GetType().IsValueType)
                {
                    field.SetValue(to, Remap(value, map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }
    }
}
