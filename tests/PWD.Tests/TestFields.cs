/*
 * Reflection helpers read and write non-public instance fields by name. NewDialogView uses them to
 * give the modal's dialog view the labels, grid and button prefab that its prefab would hold.
 */
using System.Reflection;
using BELVANEX.UserInterface;
using PWD.UserInterface;
using UnityEngine;

namespace PWD.Tests
{
    // What a prefab's serialized fields would hold, set by name.
    internal static class TestFields
    {
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance;

        public static object Get(object target, string field)
        {
            // GetField searches only the runtime type, so a private field declared on a base class
            // is not found and the call fails.
            return target.GetType().GetField(field, Members).GetValue(target);
        }

        public static void Set(object target, params object[] fieldsAndValues)
        {
            // Arguments come as name, value pairs, so an odd count runs past the end of the array.
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                target.GetType().GetField((string)fieldsAndValues[i], Members).SetValue(target, fieldsAndValues[i + 1]);
            }
        }

        // The modal's dialog view with the labels, button grid and button prefab its prefab gives it,
        // wired to the modal as the prefab wires it.
        public static CommonModalDialogView NewDialogView(ModalController modal)
        {
            var go = new GameObject("Dialog");
            // The view stays inactive, so ShownDialog reports no dialog until the view itself is
            // shown.
            go.SetActive(false);
            go.transform.SetParent(modal.transform);
            var view = go.AddComponent<CommonModalDialogView>();
            var buttonPrefab = new GameObject("Button").AddComponent<AlertDialogButtonView>();
            Set(buttonPrefab, "_name", buttonPrefab.gameObject.AddComponent<UILabel>());
            Set(view, "_title", go.AddComponent<UILabel>(), "_message", new GameObject("Message").AddComponent<UILabel>(),
                "_buttonsGrid", new GameObject("Grid").AddComponent<UIGrid>(), "_buttonsTable", new GameObject("Table").AddComponent<UITable>(),
                "_customContentRoot", new GameObject("Content"), "_separator", new GameObject("Separator"), "_alertDialogButtonViewPrefab", buttonPrefab);
            Set(modal, "_dialogView", view);
            // Binds the modal's parameterless OnDialogClosed as the view's close callback, so
            // closing the dialog reaches the modal.
            view.SetOnClose((System.Action)typeof(ModalController).GetMethod("OnDialogClosed", Members).CreateDelegate(typeof(System.Action), modal));
            return view;
        }
    }
}
