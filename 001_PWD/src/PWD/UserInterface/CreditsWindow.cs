/*
 * Shows a credits list that scrolls itself over a background texture. Prepare subscribes to the
 * texture cache, and IsReady turns true once the texture arrives. Show builds one label per
 * localized credits line under the panel and enables the window. Update then scrolls the panel
 * down while the user isn't dragging and closes the window at the end point; Hide destroys the
 * lines and resets the panel for the next showing.
 */
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CreditsWindow : Window<CreditsWindowContex>
    {
        private const string BackgroundTextureName = "loading_logo";
        
        [SerializeField] private UITexture _bundledTexture;
        [SerializeField] private UILabel _titleLabel;
        [SerializeField] private UILabel _headerLabel;
        [SerializeField] private UILabel _commonLabel;
        [SerializeField] private UIPanel _panel;
        [SerializeField] private UIScrollView _scrollView;

        /// <summary>
        /// Clip offset y at or below which Update closes the window; set by CreateLines from the
        /// last line's position.
        /// </summary>
        private float EndScrollPoint;
        private readonly List<GameObject> _lines = new List<GameObject>(); 
        public bool IsReady
        {
            get; private set;
        }        

        public void Prepare()
        {
            IsReady = false;
            Core.TextureCache.Subscribe(BackgroundTextureName, LoadedBack, UnloadedBack, false);
            Core.TextureCache.LoadPersistent(BackgroundTextureName);
        }


        private void CreateLines()
        {
            var maxLinesStr = TextManager.GetText("credits_max_lines");
            var maxLine = 0;
            // If the count doesn't parse, no lines are built and the panel is not reset, so
            // EndScrollPoint keeps whatever value it had.
            if (!int.TryParse(maxLinesStr, out maxLine))
            {
                Log.Error(LogChannels.Ui, "Cant Parse 'credits_max_lines'");
                return;
            }

            // The title sits at -1054; lines then step down from 30 below it, by 80 for a header
            // and 55 for a common line.
            var startPosition = new Vector3(0f, -1054f);
            _titleLabel.transform.localPosition = startPosition;
            startPosition -= new Vector3(0f, 30f);

            for (int i = 0; i < maxLine; i++)
            {
                // Keys come from i + 1 with three-digit padding: credits001, credits002 and so on.
                var text = TextManager.GetText(string.Format("credits{0:000}", i + 1));

                // A leading @ marks a header; Replace removes every @ in the line, not only the
                // first.
                var isHeader = text.StartsWith("@");
                startPosition -= isHeader ? new Vector3(0f, 80f) : new Vector3(0f, 55f);

                GameObject lineObj;
                if (isHeader)
                {
                    // The template label's text is set and then cloned, so each copy keeps its own
                    // text while the template is reused for the next line.
                    _headerLabel.text = text.Replace("@", string.Empty);
                    lineObj = NGUITools.AddChild(_panel.gameObject, _headerLabel.gameObject);
                }
                else
                {
                    _commonLabel.text = text;
                    lineObj = NGUITools.AddChild(_panel.gameObject, _commonLabel.gameObject);
                }

                lineObj.transform.localPosition = startPosition;
                lineObj.SetActive(true);
                _lines.Add(lineObj);                
            }
            // The end point lies 1024 + 30 below the last line. With one header then one common
            // line, the lines sit at -1164 and -1219, so EndScrollPoint = -2273.
            EndScrollPoint = startPosition.y - 1024 - 30f;
            ResetPanel();
        }
        private void DestroyLines()
        {
            foreach (var line in _lines)
                Destroy(line);

            _lines.Clear();
        }
        
        private void LoadedBack(Texture2D texture)
        {
            IsReady = true;
            _bundledTexture.mainTexture = texture;
        }
        /// <summary>
        /// Unsubscribes both callbacks, so after an unload the texture only comes back through
        /// another Prepare.
        /// </summary>
        private void UnloadedBack()
        {
            IsReady = false;
            _bundledTexture.mainTexture = null;
            Core.TextureCache.UnSubscribe(BackgroundTextureName, LoadedBack, UnloadedBack);
        }
        #region overrides
        public override void Show(CreditsWindowContex context)
        {
            // Lines are rebuilt on every Show and destroyed on every Hide, so they don't pile up
            // between showings.
            CreateLines();
            Enable();
        }
        public override void Hide(bool overlap)
        {
            DestroyLines();
            Disable();

            ResetPanel();
        }

        /// <summary>
        /// Returns the panel to the top: zero clip offset, a clip region centred at the origin with
        /// its size kept, and the world position at the origin.
        /// </summary>
        void ResetPanel()
        {
            _panel.clipOffset = Vector2.zero;
            _panel.baseClipRegion = new Vector4(0f, 0f, _panel.baseClipRegion.z, _panel.baseClipRegion.w);
            _panel.transform.position = Vector3.zero;
        }

        #endregion
        public void OnClose()
        {
            // Clears the persistent mark taken by LoadPersistent before closing.
            Core.TextureCache.MarkAsPersistent(BackgroundTextureName, false);
            Ui.CloseWindow();
        }

        protected void Update()
        {

            // While the user isn't dragging, an offset above 10 means the list was pulled past the
            // top and snaps back. Above the end point it keeps scrolling slowly; otherwise the
            // list has run out and the window closes.
            if (!_scrollView.isDragging)
            {
                if (_panel.clipOffset.y > 10f)
                {
                    ResetPanel();
                }
                else if (_panel.clipOffset.y > EndScrollPoint)
                {                    
                    _scrollView.Scroll(-0.5f * RealTime.deltaTime);
                }
                else
                {
                    OnClose();
                }
            }
        }
    }
}
