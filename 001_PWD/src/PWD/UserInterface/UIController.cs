/*
 * Base for top-level UI controllers. Each one registers itself with Ui in Awake, and Enable,
 * Disable and Enabled follow the GameObject's active flag. Reset, OnGoToSession, OnGoToMap and
 * CreateSubordinates are empty hooks for subclasses. CreateSubordinate loads a prefab from
 * Resources under "UI/" and adds it as a child. The generic form also gives the child's
 * subordinate component a typed reference back to this controller.
 */
using BELVANEX.UserInterface;
using UnityEngine;

namespace PWD.UserInterface
{
    public abstract class UIController : MonoBehaviour
    {
        public virtual bool Enabled
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// Subclasses that override Awake must call base.Awake to stay registered.
        /// </summary>
        protected virtual void Awake()
        {
            Ui.RegisterController(this);
        }

        public virtual void CreateSubordinates()
        {
        }

        public virtual void Enable()
        {
            gameObject.SetActive(true);
        }

        public virtual void Disable()
        {
            gameObject.SetActive(false);
        }

        public virtual void Reset()
        {
        }

        public virtual void OnGoToSession()
        {
        }

        public virtual void OnGoToMap()
        {
        }

        protected GameObject CreateSubordinate(string prefabName)
        {
            // The name is relative to a Resources folder, so a prefabName of "Foo" loads "UI/Foo".
            var prefab = Resources.Load<GameObject>("UI/" + prefabName);
            var item = NGUITools.AddChild(gameObject, prefab);
            // NGUITools.AddChild gives the child its parent's layer; this line restores the
            // prefab's own layer.
            item.layer = prefab.layer;
            return item;
        }

        protected T CreateSubordinate<TController, T>(string prefabName)
            where TController : UIController
            where T : UIControllerSubordinate<TController>
        {
            var subordinate = CreateSubordinate(prefabName).GetComponent<T>();
            // The "as" cast gives null when this controller is not a TController, which leaves the
            // subordinate without a controller.
            subordinate.Controller = this as TController;
            return subordinate;
        }
    }
}
