/*
 * A Unity component that draws the bundle download screen from a BundlesManager's public state,
 * which SetManager must supply before anything is shown. Each frame, Update hides the looping bar,
 * then picks a message from Status. It either scrolls that bar while the version syncs, or sizes a
 * bar from byte or file counts. Finally it calls CheckTimeOut, so the manager's stall detection
 * runs only while this component is active and updating.
 */
using UnityEngine;
using UnityEngine.UI;
namespace PWD
{
    public class BundlesManagerUi : MonoBehaviour
    {
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Text _progressMessage;
        [SerializeField]
        private RectTransform _progress;
        [SerializeField]
        private Image _infiniteProgress;

        private BundlesManager _manager;

        public void SetActive(bool flag)
        {
            // The bar and percentage start hidden and reappear on the next Update that calls
            // SetProgress or SetZipProgress.
            gameObject.SetActive(flag);
            SetProgressActive(false);
        }

        public void SetProgressActive(bool flag)
        {
            _progress.gameObject.SetActive(flag);
            _progressMessage.gameObject.SetActive(flag);
        }

        public void SetProgress()
        {
            SetProgressActive(true);
            // Example: 30 MB loaded of 120 MB gives 0.25, a bar width of 112.5 and the text 25%.
            var progress = (float)_manager.LoadedBytes/(float)_manager.BytesToLoad;
            // Mathf.Lerp clamps the fraction, so the bar is never wider than 450 units, even if
            // loaded bytes exceed BytesToLoad.
            _progress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(0f, 450f, progress));
            _progressMessage.text = Mathf.FloorToInt(progress*100).ToString() + '%';
        }

        public void SetZipProgress()
        {
            SetProgressActive(true);
            var progress = (float)_manager.FilesUnZiped / (float)_manager.FilesInZip;
            _progress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(0f, 450f, progress));
            _progressMessage.text = Mathf.FloorToInt(progress * 100).ToString() + '%';
        }

        public void SetMsg(string msg)
        {
            _text.text = msg;
        }

        public void SetManager(BundlesManager manager)
        {
            _manager = manager;
        }

        public void Update()
        {
            if (_manager == null)
            {
                return;
            }
            _infiniteProgress.gameObject.SetActive(false);
            
            switch (_manager.Status)
            {
                case BundlesManager.State.SyncyngVersion:
                    SetMsg(TextManager.GetText("bundles_loading_syncing"));
                    _infiniteProgress.gameObject.SetActive(true);
                    const float infiniteProgressScheduler = 0.5f;

                    // The offset grows more negative with time, scrolling the texture 0.5 UV units
                    // per second; at 4 seconds it is -2.
                    float infiniteOffset = -Time.time * infiniteProgressScheduler;
                    Material infiniteProgress = _infiniteProgress.material;
                    infiniteProgress.SetTextureOffset("_MainTex", new Vector2(infiniteOffset, 0));
                    break;
                case BundlesManager.State.DownloadingZip:
                case BundlesManager.State.LoadingAtlas:
                    SetMsg(TextManager.GetText("bundles_loading_dowloading_assets"));
                    SetProgress();
                    break;
                case BundlesManager.State.UnpackingZip:
                    SetMsg(TextManager.GetText("bundles_loading_unpacking_assets"));
                    SetZipProgress();
                    break;
                case BundlesManager.State.SyncingAssets:
                    SetMsg(TextManager.GetText("bundles_loading_updating_assets"));
                    SetProgress();
                    break;
            }
            _manager.CheckTimeOut();
        }
    }
}
