/*
 * Extension helpers for Unity objects, plus two readers for text and binary input. Component
 * helpers get-or-add a component or search children by name. Hierarchy helpers reparent with an
 * explicit local pose, destroy children, and set a layer or tag recursively. The string and
 * BinaryReader helpers parse text line by line and read 7-bit encoded integers. Most GameObject
 * overloads forward to the Transform versions, and FindChildByName keeps its intermediate results
 * in two static fields shared by all calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;

namespace WeltaVel
{

    public static class MonoExtension
    {
        /// <summary>
        /// Scratch slots for FindChildByName. Each is read right after being assigned, so recursive
        /// calls overwriting them do not change the result.
        /// </summary>
        private static Transform tempChild;
        private static GameObject tempChildGO;

        public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
        {
            // T is added only when none is present, so repeated calls reuse the first instance.
            T t = obj.GetComponent<T>();
            if (t == null)
            {
                t = obj.AddComponent<T>();
            }
            return t;
        }

        public static T GetOrAddComponent<T>(this Transform obj) where T : Component
        {
            T t = obj.GetComponent<T>();
            if (t == null)
            {
                t = obj.gameObject.AddComponent<T>();
            }
            return t;
        }

        public static T GetComponentInChildrenName<T>(this GameObject _GO, string name) where T : Component
        {
            // GetComponentsInChildren includes the object itself and, called without a flag, only
            // active objects. The first match in its order wins, and null is returned when none
            // match.
            T[] ts = _GO.GetComponentsInChildren<T>();
            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i].name == name)
                    return ts[i];
            }

            return default(T);
        }

        public static T GetComponentInChildrenName<T>(this Transform _GO, string name) where T : Component
        {
            return GetComponentInChildrenName<T>(_GO.gameObject, name);
        }

        public static Transform FindPeers(this Transform _GO, string _PeersName)
        {
            // Transform.Find on the parent searches its direct children, so this finds siblings,
            // including the object itself. The object must have a parent.
            return _GO.parent.Find(_PeersName);
        }

        public static Transform FindPeers(this GameObject _GO, string _PeersName)
        {
            return FindPeers(_GO.transform, _PeersName);
        }

        public static GameObject FindChild(this GameObject from, string name)
        {
            return FindChildByName(from, name);
        }

        /// <summary>
        /// 获取指定名称的克隆对象中包含指定组件的对象。
        /// </summary>
        /// <typeparam name="T">要获取的组件。</typeparam>
        /// <param name="from">指定名称的克隆对象。</param>
        /// <param name="name">对象名称。</param>
        /// <returns>符合条件的组件对象，若不存在则返回空。</returns>
        public static T FindChild<T>(this GameObject from, string name) where T : Component
        {
            T[] cptObjs = from.GetComponentsInChildren<T>();
            for (int i = 0; i < cptObjs.Length; i++)
            {
                if (cptObjs[i].name.Equals(name))
                    return cptObjs[i];
            }
            return default(T);
        }

        static GameObject FindChildByName(this GameObject from, string name)
        {
            // Search order is the object itself, then its direct children via Transform.Find, then
            // a recursive search started from each grandchild. Example with A > B > C > D, looking
            // for D: A fails and A.Find misses, so C (a child of B) recurses, and C.Find returns
            // D.
            if (from.name == name) return from;

            tempChild = from.transform.Find(name);
            if (tempChild != null) return tempChild.gameObject;

            for (int i = 0; i < from.transform.childCount; i++)
            {
                for (int j = 0; j < from.transform.GetChild(i).childCount; j++)
                {
                    tempChildGO = from.transform.GetChild(i).GetChild(j).gameObject.FindChildByName(name);
                    if (tempChildGO != null) return tempChildGO;
                }
            }
            return null;
        }

        /// <summary>
        /// 移除自身的子物体(包含内嵌子物体)
        /// </summary>
        /// <param name="parent"></param>
        public static void ClearChildren(this Transform parent)
        {
            int count = parent.childCount;
            if (count == 0)
                return;
            // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
            // stable and a forward loop reaches every child. The children still exist until then.
            for (int i = 0; i < count; i++)
            {
                GameObject.Destroy(parent.GetChild(i).gameObject);
            }
        }
        public static void ClearChildren(this GameObject parent)
        {
            parent.transform.ClearChildren();
        }

        /// <summary>
        /// 移除自身的子物体(立即移除，尽量不用)
        /// </summary>
        /// <param name="parent"></param>
        public static void ClearChildrenImmediate(this Transform parent)
        {
            if (parent.childCount == 0)
                return;
            // DestroyImmediate detaches a child at once and shifts later indices down, so the loop
            // runs from the last child backwards.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
        public static void ClearChildrenImmediate(this GameObject parent)
        {
            parent.transform.ClearChildrenImmediate();
        }

        public static void SetParent(this GameObject _GO, Transform _ParentTransform, int _ReSet = 0)
        {
            // With _ReSet 0 (the default) the child is placed at the parent's origin with identity
            // rotation and unit scale. Any other value keeps its world pose.
            if (_ReSet == 0)
            {
                _GO.transform.SetParent(_ParentTransform, Vector3.zero, Quaternion.identity, Vector3.one);
            }
            else
            {
                _GO.transform.SetParent(_ParentTransform);
            }
        }

        public static void SetParent(this Transform _GO, Transform _ParentTransform, int _ReSet = 0)
        {
            if (_ReSet == 0)
            {
                _GO.SetParent(_ParentTransform, Vector3.zero, Quaternion.identity, Vector3.one);
            }
            else
            {
                // This resolves to Unity's own Transform.SetParent, not to this extension, because
                // instance methods take precedence over extension methods.
                _GO.SetParent(_ParentTransform);
            }
        }

        public static void SetParent(this GameObject _GO, Transform _ParentTransform, Vector3 _localPostion)
        {
            _GO.transform.SetParent(_ParentTransform, _localPostion, Quaternion.identity, Vector3.one);
        }

        /// <summary>
        /// 设置父节点
        /// </summary>
        public static void SetParent(this GameObject _GO, Transform _ParentTransform, Vector3 _localPostion, Quaternion _localRotation, Vector3 _localScale)
        {
            _GO.transform.SetParent(_ParentTransform, _localPostion, _localRotation, _localScale);
        }

        public static void SetParent(this Transform _GO, Transform _ParentTransform, Vector3 _localPostion, Quaternion _localRotation, Vector3 _localScale)
        {
            // The world pose is kept while reparenting and then overwritten, so the final local
            // values are exactly the ones passed in.
            _GO.SetParent(_ParentTransform);
            _GO.localPosition = _localPostion;
            _GO.localRotation = _localRotation;
            _GO.localScale = _localScale;
        }

        public static void SetLayer(this Transform _GO, int _layer, bool _changeChildern = false)
        {
            _GO.gameObject.layer = _layer;

            if (_changeChildern)
            {
                for (int i = 0; i < _GO.childCount; i++)
                {
                    SetLayer(_GO.GetChild(i), _layer, _changeChildern);
                }
            }
        }

        public static void SetLayer(this GameObject _GO, int _layer, bool _changeChildern = false)
        {
            SetLayer(_GO.transform, _layer, _changeChildern);
        }

        /// <summary>
        /// Unlike SetLayer, these are plain static methods, not extensions. The tag must already
        /// exist in the project's tag list, or Unity throws.
        /// </summary>
        public static void SetTag(Transform _GO, string _tag, bool _changeChildern)
        {
            _GO.gameObject.tag = _tag;

            if (_changeChildern)
            {
                for (int i = 0; i < _GO.childCount; i++)
                {
                    SetTag(_GO.GetChild(i), _tag, _changeChildern);
                }
            }
        }

        public static void SetTag(GameObject _GO, string _tag, bool _changeChildern)
        {
            SetTag(_GO.transform, _tag, _changeChildern);
        }

        /// <summary>
        /// 重置Transform的Position、Rotation和Scale
        /// </summary>
        public static void ResetTransform(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 实例化预制体并作为子物体添加
        /// </summary>
        public static GameObject AddChild(this GameObject parent, GameObject prefab)
        {
            if (prefab == null)
                return null;

            GameObject go = GameObject.Instantiate(prefab);
            // If parent is null, the instance is returned unparented. The layer is copied from the
            // parent onto the new root object only, not onto its children.
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                t.SetParent(parent.transform);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        public static void Clear(this StringBuilder builder)
        {
            builder.Remove(0, builder.Length);
        }

        public static string ReadLine(this string rawString, ref int position)
        {
            // A negative position means there is no more input and yields null. Otherwise position
            // is moved past the returned line and its terminator.
            if (position < 0)
            {
                return null;
            }

            int length = rawString.Length;
            int i = position;
            while (i < length)
            {
                char ch = rawString[i];
                // Terminators at the current position are skipped, so empty lines are never
                // returned as empty strings. Example: for "ab\r\n\ncd" from 0, the first call
                // returns "ab" with position 4 (the \r\n pair consumed). The next call skips the
                // lone \n and returns "cd" with position 7, and a third call returns null.
                if (ch == '\n' || ch == '\r')
                {
                    if (i > position)
                    {
                        string result = rawString.Substring(position, i - position);
                        position = i + 1;
                        if (ch == '\r' && position < length && rawString[position] == '\n')
                        {
                            position++;
                        }

                        return result;
                    }

                    position++;
                    i++;
                }
                else
                {
                    i++;
                }
            }

            // Text after the last terminator is returned as a final line. At the end of input
            // nothing remains, so null is returned.
            if (i > position)
            {
                string result = rawString.Substring(position, i - position);
                position = i;
                return result;
            }

            return null;
        }

        public static int Read7BitEncodedInt32(this BinaryReader binaryReader)
        {
            int result = 0;
            int i = 0;
            byte b;
            // Little-endian base-128 encoding: each byte adds its low 7 bits at shift i, and a set
            // high bit means another byte follows. Example: bytes 0xAC 0x02 give 44 | (2 << 7) =
            // 300. If the fifth byte still has its high bit set, the next pass sees i == 35 and
            // throws.
            do
            {
                if (i >= 35)
                {
                    throw new System.Exception("7 bit encoded int is invalid.");
                }

                b = binaryReader.ReadByte();
                result |= (b & 0x7F) << i;
                i += 7;
            }
            while ((b & 0x80) != 0);

            return result;
        }

        public static bool InScene(this GameObject gameObject)
        {
            // Prefab assets and other objects outside any loaded scene have an invalid scene whose
            // name is null.
            return gameObject.scene.name != null;
        }
    }
}
