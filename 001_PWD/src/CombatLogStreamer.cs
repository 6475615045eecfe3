/*
 * Ties PWD.CombatLogger's Init and Clear to this component's enable state, and on each GUI event
 * logs whatever Peek returns as a warning.
 */
using UnityEngine;

public class CombatLogStreamer : MonoBehaviour
{
    private void OnEnable()
    {
        PWD.CombatLogger.Init();
    }

    private void OnDisable()
    {
        PWD.CombatLogger.Clear();
    }

    private void OnGUI()
    {
        string str = PWD.CombatLogger.Peek();

        if (!string.IsNullOrEmpty(str))
        {
            Debug.LogWarning(str);
        }
    }
}
