// Stand-in for the Unity engine (not Unity's code): the frame loop the host calls, script lifecycle,
// coroutines, invokes, Instantiate/Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        internal static bool building, inFrame, quit;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // 宿主每调用一次运行一帧；input 是本帧的点击（事件系统在各 Start 之后处理）
        internal static void Frame(Action input = null)
        {
            inFrame = true;
            Time.Advance();
            Input.Advance();
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.enabled && mb.onEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            try
            {
                input?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && mb.onEnabled && !mb.destroyed)
                    Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.frame < Time.frameCount && (c.operation == null || c.operation.isDone) && Time.time >= c.until)
                    Step(c);
            coroutines.RemoveAll(c => c.done || c.owner == null);
            invokes.RemoveAll(i => i.owner == null);
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (i.rate > 0)
                    i.at += i.rate;
                else
                    invokes.Remove(i);
                Call(i.owner, i.method);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (var pair in timedDestroys.Where(p => p.Key <= Time.time).ToList())
            {
                timedDestroys.Remove(pair);
                pendingDestroys.Add(pair.Value);
            }
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
            inFrame = false;
            if (SceneManager.pending != null)
                SceneManager.Load(SceneManager.pending);
            if (Application.quitRequested && !quit)
            {
                foreach (MonoBehaviour mb in Behaviours())
                    Call(mb, "OnApplicationQuit");
                foreach (GameObject go in objects.ToList())
                    DestroyNow(go);
                quit = true;
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(go => go.live).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));

        internal static void Call(MonoBehaviour mb, string name)
        {
            string key = mb.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                         null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            try
            {
                method?.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // 运行协程到下一个 yield
        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            c.frame = Time.frameCount;
            c.operation = c.routine.Current as AsyncOperation;
            c.until = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        // 物体被激活：Awake 与 OnEnable
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Tree(root).Where(go => go.activeInHierarchy && go.live).ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                    if (mb.enabled && !mb.onEnabled && !mb.destroyed && go.activeInHierarchy)
                    {
                        mb.onEnabled = true;
                        Call(mb, "OnEnable");
                    }
                }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Tree(root).Where(go => go.activeInHierarchy && go.live).ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(mb => mb.onEnabled).ToList())
                {
                    mb.onEnabled = false;
                    foreach (Coroutine c in coroutines.Where(c => c.owner == mb))
                        c.done = true;
                    Call(mb, "OnDisable");
                }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            // 材质不在物体树里，只记为已销毁
            if (obj is Material)
            {
                obj.destroyed = true;
                return;
            }
            GameObject root = obj as GameObject ?? ((Component)obj).gameObject;
            if (root.live && root.activeInHierarchy)
                Deactivate(root);
            foreach (GameObject go in Tree(root).ToList())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(mb => mb.awoken))
                    Call(mb, "OnDestroy");
                foreach (Component c in go.components)
                    c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            root.transform.parentTransform?.children.Remove(root.transform);
            root.transform.parentTransform = null;
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parentTransform == null).ToList())
                DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
        }

        // 宿主登记预制体：移出场景，从不运行
        internal static void MakePrefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.prefab = true;
                objects.Remove(go);
            }
        }

        // Instantiate：复制整棵物体树与各组件的字段，树内引用指向副本
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material material)
                return material.Copy();
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            foreach (GameObject go in Tree(copy))
                objects.Add(go);
            if (!building && copy.activeInHierarchy)
                Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            objects.Remove(go);
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.gameObject = go;
                go.components.Add(c);
                map[component] = c;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // 引擎组件复制全部字段；游戏脚本只复制序列化（公有）字段
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((engine || f.IsPublic || t == typeof(Behaviour)) && t != typeof(MonoBehaviour))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal volatile bool done;
        public bool isDone => done;
    }
}
