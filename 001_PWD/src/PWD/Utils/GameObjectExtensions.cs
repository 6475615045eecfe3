using System.Collections.Generic;
using UnityEngine;

namespace PWD.Utils
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The direct child of that name, or null.
        /// </summary>
        public static GameObject GetChildWithName(this GameObject gameObject, string name)
        {
            var transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.name == name)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// The first descendant of that name, searched breadth first, or null.
        /// </summary>
        public static GameObject GetChildWithNameRecursivly(this GameObject gameObject, string name)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(gameObject.transform);
            while (queue.Count > 0)
            {
                var transform = queue.Dequeue();
                for (int i = 0; i < transform.childCount; i++)
                {
                    var child = transform.GetChild(i);
                    if (child.name == name)
                    {
                        return child.gameObject;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }

        public static IEnumerable<Transform> GetAllChildren(this Transform transform)
        {
            var children = new List<Transform>(transform.childCount);
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }
            return children;
        }

        public static void SetX(this Transform transform, float x)
        {
            var position = transform.position;
            position.x = x;
            transform.position = position;
        }

        public static void SetY(this Transform transform, float y)
        {
            var position = transform.position;
            position.y = y;
            transform.position = position;
        }
    }
}
