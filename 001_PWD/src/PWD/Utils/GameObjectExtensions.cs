/*
 * Extension helpers for Unity transforms and game objects. They remove or list direct children, do
 * depth-first searches by name or component type, and collect components over a whole hierarchy,
 * with depth if wanted. They also set one position axis at a time and change the active state only
 * when it differs. The recursive collectors share CollectComponents, which fills exactly one of
 * its two result lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD.Utils
{
    public static class GameObjectExtensions
    {
        public static void RemoveAllChildren(this Transform transform)
        {
            // Walks backwards because detaching a child shifts later indices. SetParent(null)
            // detaches at once while Destroy is deferred, so childCount is 0 as soon as the loop
            // ends.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform child = transform.GetChild(i);
                child.SetParent(null);
                Object.Destroy(child.gameObject);
            }
        }

        public static IEnumerable<Transform> GetAllChildren(this Transform transform)
        {
            // Returns a separate list, so the caller can reparent or destroy children while going
            // through it.
            List<Transform> children = new List<Transform>(transform.childCount);
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }

            return children;
        }

        public static GameObject GetChildWithName(this GameObject gameObject, string name)
        {
            // Transform.Find looks only at direct children unless the name is a path with '/'.
            Transform child = gameObject.transform.Find(name);
            return child != null ? child.gameObject : null;
        }

        public static GameObject GetChildWithNameRecursivly(this GameObject gameObject, string name)
        {
            // Depth-first: a child is checked before its descendants, and each sibling's whole
            // subtree before the next sibling. The starting object itself is never matched.
            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.name == name)
                {
                    return child;
                }

                GameObject found = child.GetChildWithNameRecursivly(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public static T GetComponentInChildrenRecursivly<T>(this GameObject gameObject) where T : Component
        {
            // Unlike the name search, this checks the starting object first.
            T component = gameObject.GetComponent<T>();
            if (component != null)
            {
                return component;
            }

            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                component = transform.GetChild(i).gameObject.GetComponentInChildrenRecursivly<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }

        public static T GetComponentInChildrenRecursivly<T>(this Component component) where T : Component
        {
            return component.gameObject.GetComponentInChildrenRecursivly<T>();
        }

        public static List<T> GetComponentsInChildrenRecursivly<T>(this GameObject gameObject) where T : Component
        {
            List<T> result = new List<T>();
            // Includes the root's own components, collected in depth-first order.
            CollectComponents(gameObject.transform, 0, result, null);
            return result;
        }

        public static List<T> GetComponentsRecursivly<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.GetComponentsInChildrenRecursivly<T>();
        }

        public static void GetComponentsInChildrenRecursivelyWithDeep<T>(this Transform transform, List<KeyValuePair<int, T>> result) where T : Component
        {
            // Appends (depth, component) pairs, with the root at depth 0 and its children at 1,
            // without clearing the list first.
            CollectComponents(transform, 0, null, result);
        }

        public static void SetX(this Transform transform, float x)
        {
            // position is a struct copy, so it has to be written back for the change to apply;
            // this is world space.
            Vector3 position = transform.position;
            position.x = x;
            transform.position = position;
        }

        public static void SetY(this Transform transform, float y)
        {
            Vector3 position = transform.position;
            position.y = y;
            transform.position = position;
        }

        public static void SetLocalX(this Transform transform, float x)
        {
            // Same write-back pattern, in local space.
            Vector3 position = transform.localPosition;
            position.x = x;
            transform.localPosition = position;
        }

        public static void SetLocalY(this Transform transform, float y)
        {
            Vector3 position = transform.localPosition;
            position.y = y;
            transform.localPosition = position;
        }

        public static void SetLocalZ(this Transform transform, float z)
        {
            Vector3 position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
        }

        public static bool TryChangeActiveState(this GameObject gameObject, bool active)
        {
            // Returns true only when the state actually changed; activeSelf ignores whether the
            // parents are active.
            if (gameObject.activeSelf == active)
            {
                return false;
            }

            gameObject.SetActive(active);
            return true;
        }

        /// <summary>
        /// Exactly one of the two lists is expected to be non-null; when components is null, every
        /// found component goes into componentsWithDeep, which must then be supplied.
        /// </summary>
        private static void CollectComponents<T>(Transform transform, int deep, List<T> components, List<KeyValuePair<int, T>> componentsWithDeep) where T : Component
        {
            foreach (T component in transform.GetComponents<T>())
            {
                if (components != null)
                {
                    components.Add(component);
                }
                else
                {
                    componentsWithDeep.Add(new KeyValuePair<int, T>(deep, component));
                }
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                CollectComponents(transform.GetChild(i), deep + 1, components, componentsWithDeep);
            }
        }
    }
}
