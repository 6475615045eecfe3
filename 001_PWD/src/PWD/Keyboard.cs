/*
 * Collects a short text entry, starting as "Player", and reports it through onDone. Select toggles
 * entry on or off. While entry is on, Update reads typed characters in the editor or polls the
 * touch-screen keyboard on devices, and OnGUI draws the current text in the editor only. Create
 * returns one shared component, adding it to the given object on the first call.
 */
using UnityEngine;
using System;

namespace PWD
{
    public class Keyboard : MonoBehaviour
    {
        private static Keyboard _instance = null;
        private TouchScreenKeyboard _keyboard;
        private bool _active = false;
        private string _text = "Player";

        public event Action<string> onDone = null;

        public void Select()
        {
            if(!_active)
            {
                if(!Application.isEditor)
                {
                    // Opening with the current text prefills the device keyboard; in the editor no
                    // keyboard is opened and _keyboard stays null.
                    _keyboard = TouchScreenKeyboard.Open(_text, TouchScreenKeyboardType.Default, false);
                }
                
                _active = true;
            }
            else
            {
                // A second Select turns entry off without calling onDone.
                _active = false;
            }
        }
        
        void OnGUI()
        {
            if (!(Application.isEditor && _active))
                return;
            GUI.skin.box.fontSize = 30;         
            GUI.color = Color.red;
            GUILayout.BeginArea(new Rect(Screen.width - 200, 100, 150, 50));
            GUILayout.Box(_text, GUILayout.Width(150), GUILayout.Height(50));
            GUILayout.EndArea();
            
        }
        
        void Update()
        {
            if(_active)
            {
                if(Application.isEditor)
                {
                    foreach (var c in Input.inputString)
                    {                   
                        // Only lowercase letters and digits are appended, and only while the text
                        // is under 10 characters, so "Player" (6) takes four more.
                        if ((_text.Length < 10) && ((c >= 'a' && c <= 'z') 
                            || (c >= '0' && c <= '9')))
                        {
                            _text = _text + c;
                        }
                        else if (c == '\b') // has backspace been pressed?
                        {
                            if (_text.Length > 0)
                            {
                                _text = _text.Substring(0, _text.Length - 1);
                            }
                        }
                        else if ((c == '\n') || (c == '\r')) // enter/return
                        {
                            if (onDone != null)
                            {
                                onDone(_text);
                            }
                            _active = false;
                        }
                    }
                }
                else if(_keyboard != null)
                {
                    // Mirroring the device text every frame means onDone receives the final edit.
                    _text = _keyboard.text;
                    
                    if(_keyboard.done)
                    {
                        if (onDone != null)
                        {
                            onDone(_text);
                        }
                        // Clearing the reference and _active stops polling until Select opens a
                        // new keyboard.
                        _keyboard = null;
                        _active = false;
                    }
                }
            }
        }
        
        public static Keyboard Create(GameObject parent)
        {
            if(_instance == null)
            {
                // Later calls ignore parent and return the first component.
                _instance = parent.AddComponent<Keyboard>();
            }
            
            return _instance;
        }
    }
}
