/*
 * Represents one dropdown row. Checked and Title read and write the NGUI toggle and label
 * directly. Name is a separate key that is never displayed. OnItemClick, OnPress and OnRelease
 * forward to the callbacks set through SetOnClick and SetOnPress, and do nothing when none is set.
 */
using UnityEngine;
using System;
using Object = System.Object;

namespace PWD.UserInterface
{
    public class SortDropDownItem : MonoBehaviour
    {
        [SerializeField] UIToggle _toggle;
        [SerializeField] UILabel _name;

        Action<SortDropDownItem> _onClick = null;
        Action<bool> _onPress = null;

        public bool Checked
        {
            get
            {
                return _toggle.value;
            }
            set
            {
                _toggle.value = value;
            }
        }

        /// <summary>
        /// This key is what SortDropDown matches and reports, independent of the localized Title.
        /// </summary>
        public String Name
        {
            get;
            set;
        }
        
        public String Title
        {
            get
            {
                return _name.text;
            }
            set
            {
                _name.text = value;
            }
        }
        
        public void OnItemClick()
        {
            if (_onClick != null) _onClick( this );
        }
        
        public void SetOnClick(Action<SortDropDownItem> onClick)
        {
            _onClick = onClick;
        }

        public void SetOnPress(Action<bool> onPress )
        {
            _onPress = onPress;
        }
        
        /// <summary>
        /// Press reports true and release reports false through the same callback.
        /// </summary>
        public void OnPress()
        {
            if(_onPress != null) _onPress(true);
        }
        
        public void OnRelease()
        {
            if(_onPress != null) _onPress(false);    
        }
    }
}
