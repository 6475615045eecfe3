/*
 * Base component for the console controls, carrying an inherited string Key.
 */
using UnityEngine;

public class BaseCheatControl : MonoBehaviour
{
    public string Key;
}
