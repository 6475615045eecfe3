/*
 * Static hub for the NGUI interface. CreateUi builds the root and UI camera and records the
 * default layer mask. CreateAllComponents then loads the UI prefabs under them and registers each
 * prefab's UIController by exact runtime type, which Get<T> and the window, map and session
 * switching methods rely on. A stack of layer locks in _lockBackup narrows which layers UICamera
 * instances take events from, saving each camera's previous mask and the fall-through object so
 * unlocking restores them. LockInput and UnLockInput toggle camera input separately, sound helpers
 * play clips through one AudioSource, and the aspect helpers crop the camera on tall screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public static class Ui
    {
        // This property doesn't work on some platfoms, so we should set height manually
        public const int ManualHeight = UIConst.PageProofsHeight;
        public const int MinimumHeight = 800;
        public const int MaximumHeight = UIConst.PageProofsHeight;

        /*
         * Layers names.
         * */
        public const string UiMainLayerName = "UI";
        public const string Ui3D = "Ui3D";
        public const string UiModalLayerName = "Modal";
        public const string UiWindowsLayerName = "UiWindows";
        public const string UiTutorialLayerName = "TutorialUi";
        public const string CinematicLayerName = "Cinemetic";
        public const string CheatLayerName = "CheatPanel";

        /*
         * Aspect ratio.
         * */
        public static Vector2 MAX_SUPPORTED_ASPECT_RATIO = new Vector2(11f, 20f);

        /*
         * Triggered when we need to update some profile related info
         * (eg. xp level, gold and silver balance)
         * */
        public static readonly UiChangeListener ProfileListener = new UiChangeListener();

        /*
         * Drag speed threadhold
         * */
        public const float DragThreadhold = 40f;

        /// <summary>
        /// Set only by CreateUi. Methods such as ShowOneLayer and ExcludeUiLayer use _camera with
        /// no null check, so CreateUi must run first.
        /// </summary>
        private static UIRoot _root;
        private static Camera _camera;
        private static UICamera _uiCamera;
        /// <summary>
        /// Created in CreateAllComponents; until then the sound methods log a warning and return.
        /// </summary>
        private static AudioSource _uiAudioSource;

        /*
         * Ui action parameters
         * */
        public static AvatarHelper UserImageHelper;

        public static bool BlockFallTrough = false;
        public static bool NonUiCamerasEnabled = true;
        public static System.Type LastClosedWindowType = null;

        /// <summary>
        /// Keyed by each controller's exact runtime type. It is filled by AddPrefab and
        /// RegisterController and cleared when CreateAllComponents starts.
        /// </summary>
        private static readonly Dictionary<Type, UIController> TypeCache = new Dictionary<Type, UIController>();
        /// <summary>
        /// The render and event mask built in CreateUi; RestoreShow returns the camera to it.
        /// </summary>
        private static int _cullingMask;

        public static bool EnableInput { get; private set; }

        public static MissClickController MissClickController { get; private set; }

        public static Camera MainCamera
        {
            get { return _camera; }
        }

        /// <summary>
        /// A non-empty list means input is locked; the dictionary below keeps each locked camera's
        /// useMouse value for UnLockInput.
        /// </summary>
        private static readonly List<UICamera> _blockedCameras = new List<UICamera>();
        private static readonly Dictionary<UICamera, bool> _blockedCamerasMouse = new Dictionary<UICamera, bool>();

        public static void ShowWindow(WindowContext context)
        {
            Get<WindowController>().ShowWindow(context);
        }

        public static void CloseWindow()
        {
            var wndController = Get<WindowController>();
            if (wndController != null)
                wndController.CloseWindow();
        }

        public static void CloseWindowContext(WindowContext context)
        {
            var wndController = Get<WindowController>();
            if (wndController != null)
            {
                Get<WindowController>().CloseWindowContext(context);
            }
        }

        /// <summary>
        /// Locks events to the layer and renders only that layer, e.g. a layer with index 9 gives a
        /// culling mask of 1 &lt;&lt; 9 = 512. RestoreShow with the same object undoes both.
        /// </summary>
        public static void ShowOneLayer(GameObject go, string layer)
        {
            LockUiByLayer(go, layer);
            var layerNumber = LayerMask.NameToLayer(layer);
            _camera.cullingMask = 1 << layerNumber;
        }

        /// <summary>
        /// Adds the layer's bit to what the camera renders without locking events; RestoreShow
        /// drops it again.
        /// </summary>
        public static void AddShowLayer(GameObject go, string layer)
        {
            var layerNumber = LayerMask.NameToLayer(layer);
            _camera.cullingMask = _camera.cullingMask | 1 << layerNumber;
        }

        /// <summary>
        /// The culling mask goes back to the one recorded in CreateUi, not to whatever it was
        /// before ShowOneLayer, so ExcludeUiLayer and AddShowLayer changes are lost too.
        /// </summary>
        public static void RestoreShow(GameObject go)
        {
            UnlockByLayer(go);
            _camera.cullingMask = _cullingMask;
        }

        /// <summary>
        /// What one lock changed: the fall-through object and each camera's event mask from before
        /// the lock, plus the locked layer that ReLockByLastLayer reuses.
        /// </summary>
        private class LockInfo
        {
            public GameObject FallTroughBackUp;
            public Dictionary<UICamera, int> Cameras = new Dictionary<UICamera, int>();
            public string Layer { get; set; }
        }

        /// <summary>
        /// Locks in the order they were made; the last entry is the one in force.
        /// </summary>
        private static readonly List<KeyValuePair<GameObject, LockInfo>> _lockBackup =
           new List<KeyValuePair<GameObject, LockInfo>>();

        /// <summary>
        /// A second lock for the same object is ignored. The fall-through object and every camera's
        /// mask are saved before being replaced, and fall-through stays cleared while the lock
        /// holds.
        /// </summary>
        public static void LockUiByLayer(GameObject go, string layer)
        {
            if (!LockBackupContains(go))
            {
                var keyValue =
                    new KeyValuePair<GameObject, LockInfo>(
                        go, new LockInfo());

                _lockBackup.Add(keyValue);
                keyValue.Value.FallTroughBackUp = UICamera.fallThrough;
                keyValue.Value.Layer = layer;
                UICamera.fallThrough = null;
                var layerNumber = LayerMask.NameToLayer(layer);
                var layerTutorial = LayerMask.NameToLayer(UiTutorialLayerName);
                var layerCheat = LayerMask.NameToLayer(CheatLayerName);
                foreach (var ui in UICamera.list)
                {
                    keyValue.Value.Cameras.Add(ui, ui.eventReceiverMask);
                    ui.eventReceiverMask = layerNumber;

                    if ((ui.eventReceiverMask.value & (1 << layerNumber)) == 0)
                    {
                        ui.eventReceiverMask.value = (1 << layerNumber) | (1 << layerTutorial) | (1 << layerCheat);
                    }
                    else
                    {
                        ui.eventReceiverMask = 0;
                    }
                }
            } 
        }

        private static bool LockBackupContains(GameObject go)
        {
            foreach (var item in _lockBackup)
            {
                if (item.Key == go)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a default pair with null key and value when the object has no lock, so callers
        /// check LockBackupContains first.
        /// </summary>
        private static KeyValuePair<GameObject, LockInfo> FindLock(GameObject go)
        {
            foreach (var item in _lockBackup)
            {
                if (item.Key == go)
                {
                    return item;
                }
            }
            return new KeyValuePair<GameObject, LockInfo>();
        }

        /// <summary>
        /// Releasing the newest lock restores its saved masks and fall-through directly. Releasing
        /// an older one instead hands its saved values to the next newer lock, overwriting that
        /// lock's own. For example, lock A then B, then unlock A: B now holds A's backups, so
        /// unlocking B restores the state from before A.
        /// </summary>
        public static void UnlockByLayer(GameObject go)
        {
            if ((_lockBackup.Count == 0) || (!LockBackupContains(go)))
                return;

            var lockbackup = _lockBackup[_lockBackup.Count - 1];

            if (lockbackup.Key.Equals(go))
            {
                UICamera.fallThrough = lockbackup.Value.FallTroughBackUp;
                foreach (var ui in lockbackup.Value.Cameras)
                {
                    ui.Key.eventReceiverMask = ui.Value;
                }
                _lockBackup.Remove(lockbackup);
            }
            else
            {
                var foundGo = FindLock(go);
                int index = _lockBackup.IndexOf(foundGo);
                foreach (var ui in foundGo.Value.Cameras)
                {
                    // index + 1 exists because the object is in the list and is not its last
                    // entry.
                    _lockBackup[index + 1].Value.Cameras[ui.Key] = ui.Value;
                }
                _lockBackup[index + 1].Value.FallTroughBackUp = foundGo.Value.FallTroughBackUp;
                _lockBackup.Remove(foundGo);
            }
        }

        /// <summary>
        /// Applies the newest lock's layer only to cameras it has not yet recorded, such as ones
        /// created after the lock; cameras it already holds keep their current masks.
        /// </summary>
        public static void ReLockByLastLayer()
        {
            if (_lockBackup.Count == 0)
                return;

            var lockbackup = _lockBackup[_lockBackup.Count - 1];
            var layerNumber = LayerMask.NameToLayer(lockbackup.Value.Layer);
            var layerTutorial = LayerMask.NameToLayer(UiTutorialLayerName);
            var layerCheat = LayerMask.NameToLayer(CheatLayerName);
            foreach (var ui in UICamera.list)
            {
                if (!lockbackup.Value.Cameras.ContainsKey(ui))
                {
                    lockbackup.Value.Cameras.Add(ui, ui.eventReceiverMask);
                    ui.eventReceiverMask = layerNumber;

                    if ((ui.eventReceiverMask.value & (1 << layerNumber)) == 0)
                    {
                        ui.eventReceiverMask.value = (1 << layerNumber) | (1 << layerTutorial) | (1 << layerCheat);
                    }
                    else
                    {
                        ui.eventReceiverMask = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Sets only _uiCamera's event mask, to the normal UI layers plus Ui3D and CheatPanel. It
        /// discards every saved lock without restoring other cameras' masks or the fall-through
        /// object.
        /// </summary>
        public static void ResetLockByLayer()
        {
            var layerMainNumber = 1 << LayerMask.NameToLayer(UiMainLayerName);
            var ui3D = 1 << LayerMask.NameToLayer(Ui3D);
            var layerModalNumber = 1 << LayerMask.NameToLayer(UiModalLayerName);
            var layerWindowsNumber = 1 << LayerMask.NameToLayer(UiWindowsLayerName);
            var layerTutorial = 1 << LayerMask.NameToLayer(UiTutorialLayerName);
            var layerCheat = 1 << LayerMask.NameToLayer(CheatLayerName);
            var mask = layerMainNumber | layerModalNumber | layerWindowsNumber |
                layerTutorial | layerCheat | ui3D;
            _uiCamera.eventReceiverMask = mask;
            _lockBackup.Clear();
        }

        /// <summary>
        /// Must run before the other setup and layer methods, since it fills _root, _camera,
        /// _uiCamera and _cullingMask.
        /// </summary>
        public static void CreateUi()
        {
            UIPanel ui = NGUITools.CreateUI(false);
            _root = ui.root;
            // DontDestroyOnLoad keeps the UI root across scene loads; it is skipped outside play
            // mode.
            if (Application.isPlaying)
            {
                UnityEngine.Object.DontDestroyOnLoad(_root.gameObject);
            }

            AtlasDataManager.ResetData();

            _root.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
            _root.manualHeight = ManualHeight;
            _root.minimumHeight = MinimumHeight;
            _root.maximumHeight = MaximumHeight;

            _camera = ui.gameObject.GetComponentInChildren<Camera>();
            // Cropping happens once here, from the screen size at creation time.
            AdjustCamForTallDevices(_camera);
            _camera.gameObject.name = "UiCamera";

            _uiCamera = ui.GetComponentInChildren<UICamera>();
            var layerNumber1 = 1 << LayerMask.NameToLayer(UiMainLayerName);
            var layerNumber2 = 1 << LayerMask.NameToLayer(UiModalLayerName);
            var layerNumber3 = 1 << LayerMask.NameToLayer(UiWindowsLayerName);
            var layerNumber4 = 1 << LayerMask.NameToLayer(UiTutorialLayerName);
            // UI, Modal, UiWindows and TutorialUi; the same mask is used for rendering and, below,
            // for events.
            _cullingMask = layerNumber1 | layerNumber2 | layerNumber3 | layerNumber4;
            _camera.cullingMask = _cullingMask;

            // Clearing only depth and using depth 3 draws the UI over cameras with a lower depth
            // instead of wiping them.
            _camera.clearFlags = CameraClearFlags.Depth;
            _camera.depth = 3f;

            /*
             * Настройки инпута
             * */
            _uiCamera.mouseDragThreshold = DragThreadhold;
            _uiCamera.touchDragThreshold = DragThreadhold;
            _uiCamera.allowMultiTouch = false;

            _uiCamera.eventReceiverMask = _cullingMask;
            
            _uiCamera.eventType = UICamera.EventType.UI_2D;

            EnableInput = true;

            // Only the UIPanel component is destroyed; the root object, camera and UICamera stay.
            UnityEngine.Object.DestroyImmediate(ui);
        }

        /// <summary>
        /// Needs CreateUi first for _root and _camera. TypeCache is cleared and refilled as prefabs
        /// load, so every controller fetched at the end must come from a prefab loaded above, since
        /// Get returns null for a missing type.
        /// </summary>
        public static void CreateAllComponents()
        {
            /*
             * Создаем UI
             * */
            UserImageHelper = new AvatarHelper();

            MissClickController = new MissClickController();

            TypeCache.Clear();

            AddPrefab(_root.gameObject, "WorldMap");
            AddPrefab(_camera.gameObject, "ModalWindows");
            AddPrefab(_camera.gameObject, "SessionUi");
            AddPrefab(_camera.gameObject, "MapUi");
            AddPrefab(_root.gameObject, "LoadScreenClouds");
            // The letterbox prefab is only added when the screen reaches the supported
            // height-to-width ratio.
            if (IsNeedToAdjustAspect)
            {
                AddPrefab(_root.gameObject, "LetterboxCamera");
            }
            AddPrefab(_camera.gameObject, "WaiterScreen");

            AddPrefab(_camera.gameObject, "Windows");

            AddPrefab(_camera.gameObject, "Tutorial");

            AddPrefab(_camera.gameObject, "Tint");

            AddPrefab(_camera.gameObject, "CommonUi");

            _uiAudioSource = Get<CommonUiController>().gameObject.AddComponent<AudioSource>();
            _uiAudioSource.outputAudioMixerGroup = Library.Instance.uiAudioMixerGroup;
            _uiAudioSource.playOnAwake = false;

            // Applies to the cameras that exist at this point. useMouse turned off here survives
            // LockInput and UnLockInput because they save and restore it.
            foreach (var uiCamera in UICamera.list)
            {
                // Чтобы дефолтный UiController не создавался, когда нажаты кнопки
                // esc или space. В UICamera есть список кнопок в классе UIInput :(
                uiCamera.submitKey1 = 0;
                uiCamera.cancelKey0 = 0;
                uiCamera.cancelKey1 = 0;
                uiCamera.useMouse = false;
            }

            Get<CommonTint>().Disable();
        }

        /// <summary>
        /// Loads Resources/UI/&lt;name&gt;, parents an instance under the given object and gives it
        /// the prefab's own layer. A missing prefab fails at prefab.layer, and a controller whose
        /// type is already registered throws from Dictionary.Add.
        /// </summary>
        private static void AddPrefab(GameObject parent, string prefabName)
        {
            var prefab = Resources.Load<GameObject>("UI/" + prefabName);
            var prefabLayer = prefab.layer;
            var uiItem = NGUITools.AddChild(parent, prefab);
            uiItem.layer = prefabLayer;
            var uiController = uiItem.GetComponent<UIController>();
            if (uiController != null)
            {
                TypeCache.Add(uiController.GetType(), uiController);
                uiController.CreateSubordinates();
            }
        }

        /// <summary>
        /// The first controller registered for a type wins; later ones of the same type are
        /// ignored.
        /// </summary>
        public static void RegisterController(UIController ctrl)
        {
            var type = ctrl.GetType();
            if (!TypeCache.ContainsKey(type))
                TypeCache.Add(type, ctrl);
        }

        /// <summary>
        /// Removes by type, so the entry goes even if it holds a different instance of the same
        /// type.
        /// </summary>
        public static void UnRegisterController(UIController ctrl)
        {
            TypeCache.Remove(ctrl.GetType());
        }

        /*
         * Получить инстанс контроллера для определенной части UI
         * За доступ к контроллерам отвечает компонент Ui
         * 
         * Пример:
         * 
         * SampleUiController ctrl = Ui.Get<SampleUiController>();
         * 
         * */
        public static T Get<T>() where T : UIController
        {
            // Lookup is by exact type: a controller registered under a subclass of T is not found
            // by Get<T>, and a missing type yields null.
            var type = typeof(T);
            UIController value;
            if (TypeCache.TryGetValue(type, out value))
            {
                return value as T;
            }
            return default(T);
        }

        /// <summary>
        /// Resets windows and hides map popups before disabling the map UI. It then enables the
        /// session UI in game or preview mode, notifies every registered controller and resets the
        /// radial menu last.
        /// </summary>
        public static void SwitchToSession(SessionManager.PreviewMode previewMode, SessionProgress sp)
        {
            BlockFallTrough = false;

            Get<WindowController>().Reset();
            Get<MapUiController>().PopUpMenu.Hide();
            Get<MapUiController>().ChangeBattlePopUp.Hide();
            Get<WorldmapUIController>().Disable();
            Get<MapUiController>().Disable();
            var ses = Get<SessionUiController>();
            ses.Enable();
      
            if (previewMode == SessionManager.PreviewMode.None)
            {
                ses.SetGame();
            }
            else
            {
                ses.SetLevelPreview(previewMode);
            }
            foreach (var element in TypeCache.Values)
            {
                element.OnGoToSession();
            }

            ses.RadialMenu.Reset();
        }

        public static void OpenSelectBossPanel(MapPointInfo info, bool isPreview = false, bool canAssignBoss = true)
        {
            var ses = Get<SessionUiController>();
            ses.Enable();

            ses.ShowMinePreview(isPreview, info, canAssignBoss);
        }

        /// <summary>
        /// Mirrors SwitchToSession: the map UI comes on with mail-box mode off, the session UI goes
        /// off, then every registered controller is notified.
        /// </summary>
        public static void SwitchToMap()
        {
            Get<WorldmapUIController>().Enable();
            Get<MapUiController>().Enable();
            Get<MapUiController>().SetMailBoxMode(false);
            var ses = Get<SessionUiController>();
            ses.Disable();
            foreach (var element in TypeCache.Values)
            {
                element.OnGoToMap();
            }
        }

        /// <summary>
        /// A non-empty list means a lock is already in place, so a repeated call cannot overwrite
        /// the saved useMouse values. Only cameras enabled at this moment are locked.
        /// </summary>
        public static void LockInput()
        {
            if (_blockedCameras.Count > 0)
                return;

            foreach (var item in UICamera.list)
            {
                if (item.enabled)                
                    _blockedCameras.Add(item);
            }

            foreach (var cam in _blockedCameras)
            {
                _blockedCamerasMouse[cam] = cam.useMouse;
                cam.useMouse = false;
                cam.useTouch = false;
                cam.useKeyboard = false;
            }

            EnableInput = false;
        }

        /// <summary>
        /// Restores useMouse from the saved value but sets useTouch and useKeyboard to true
        /// regardless of their earlier values. It then clears NGUI's current and active touch
        /// records.
        /// </summary>
        public static void UnLockInput()
        {
            if (_blockedCameras.Count == 0)
                return;

            foreach (var cam in _blockedCameras)
            {
                bool prevMouse;
                // No saved entry gives !false = true; a saved false gives false || false = false;
                // a saved true gives true.
                cam.useMouse = !_blockedCamerasMouse.TryGetValue(cam, out prevMouse) || prevMouse;
                cam.useTouch = true;
                cam.useKeyboard = true;
            }

            EnableInput = true;
            _blockedCameras.Clear();
            _blockedCamerasMouse.Clear();

            UICamera.currentTouch = null;
            UICamera.activeTouches.Clear();
            UICamera.mTouchIDs.Clear();
        }

        public static void ResetMapUi()
        {
            Get<WorldmapUIController>().Reset();
            Get<MapUiController>().Reset();
        }

        public static void ResetTouches()
        {
        }

        /// <summary>
        /// Check whether or not the main camera is enabled
        /// </summary>
        /// <returns>``true`` if enabled (default)</returns>
        public static bool IsMainCameraEnabled()
        {
            if (_camera == null)
                return true;
                
            return _camera.enabled;
        }

        /// <summary>
        /// Toggle the main camera
        /// If the camera is not set, does nothing and returns ``true`` (default)
        /// </summary>
        /// <returns>The new state <see cref="IsMainCameraEnabled()"/>.</returns>
        public static bool ToggleMainCamera()
        {
            if (_camera == null)
                return true;

            _camera.enabled = !IsMainCameraEnabled();
            return IsMainCameraEnabled();
        }

        /// <summary>
        /// Block fall-through and disable the session camera controller
        /// </summary>
        public static void DisableFallThroughAndCamera()
        {
            BlockFallTrough = true;
            Core.SessionManager.CameraController.Enabled = false;
        }

        /// <summary>
        /// Unblock fall-through and enable the session camera controller
        /// </summary>
        public static void RestoreFallThroughAndCamera()
        {
            BlockFallTrough = false;
            Core.SessionManager.CameraController.Enabled = true;
        }

        /// <summary>
        /// The UI camera then clears to black, since nothing else renders under it.
        /// </summary>
        public static void DisableNonUiCameras()
        {
            Get<WorldmapUIController>().Disable();
            if (Core.SessionManager != null) 
                Core.SessionManager.SessionCamera.enabled = false;

            MainCamera.clearFlags = CameraClearFlags.Color;
            MainCamera.backgroundColor = Color.black;
            NonUiCamerasEnabled = false;
        }

        /// <summary>
        /// Turns the session camera back on when a session manager exists, otherwise the world map,
        /// and returns the UI camera to depth-only clearing.
        /// </summary>
        public static void EnableNonUiCameras()
        {
            if (Core.SessionManager != null)
                Core.SessionManager.SessionCamera.enabled = true;
            else
                Get<WorldmapUIController>().Enable();

            MainCamera.clearFlags = CameraClearFlags.Depth;
            NonUiCamerasEnabled = true;
        }

        /// <summary>
        /// Clears only the UI layer bit. RestoreUiLayer sets it back, and RestoreShow also brings
        /// it back through the CreateUi mask.
        /// </summary>
        public static void ExcludeUiLayer()
        {
            int layerMainNumber = 1 << LayerMask.NameToLayer(UiMainLayerName);
            _camera.cullingMask &= ~layerMainNumber;
        }

        public static void RestoreUiLayer()
        {
            int layerMainNumber = 1 << LayerMask.NameToLayer(UiMainLayerName);
            _camera.cullingMask |= layerMainNumber;
        }

        /// <summary>
        /// False while input is locked, or while a scenario lock holds unless a modal dialog is
        /// open or the rate-us window is active. Otherwise it raycasts at the object's screen
        /// position through the camera drawing its layer. It returns true only when the hit is the
        /// object itself, so a covered object gives false.
        /// </summary>
        public static bool CheckColliderReachability(GameObject go)
        {
            if (!EnableInput)
                return false;

            if (BaseScenario.Locked &&
                !Get<ModalController>().HasActiveDialogs &&
                (!(Get<WindowController>().ActiveContext is RateUsWindowContext)))
            {
                return false;
            }

            var layer = go.layer;
            var cam = NGUITools.FindCameraForLayer(layer);
            var pos = cam.WorldToScreenPoint(go.transform.position);
            var mot = new UICamera.MouseOrTouch { pos = pos };
            UICamera.Raycast(mot);
            return mot.current == go;
        }

        public static void StopSound()
        {
            if (_uiAudioSource == null)
            {
                Log.Warning(LogChannels.Audio, "Cannot stop ui sound, audio source is null.");
                return;
            }

            _uiAudioSource.Stop();
        }

        /// <summary>
        /// The sound option is checked first, so nothing is logged when sound is off; the clip is
        /// the first library clip whose name matches exactly.
        /// </summary>
        public static void PlaySound(string name)
        {
            if (!Options.IsSoundEnabled)
                return;

            if (_uiAudioSource == null)
            {
                Log.Warning(LogChannels.Audio, "Cannot play ui sound, audio source is null.");
                return;
            }

            var clip = Library.Instance.uiAudioClips.FirstOrDefault(audioClip => audioClip.name == name);
            if (clip == null)
            {
                Log.Warning(LogChannels.Audio, "Cannot play ui sound, audio clip [{0}] wasn't found.", name);
                return;
            }
            _uiAudioSource.PlayOneShot(clip);
        }

        public static void PlaySound(AudioClip clip)
        {
            if (!Options.IsSoundEnabled)
                return;

            if (_uiAudioSource == null)
            {
                Log.Warning(LogChannels.Audio, "Cannot play ui sound, audio source is null.");
                return;
            }
            if (clip == null)
            {
                Log.Warning(LogChannels.Audio, "Cannot play ui sound, audio clip is null.");
                return;
            }
            _uiAudioSource.PlayOneShot(clip);
        }

        /// <summary>
        /// True when height over width reaches 20/11 ≈ 1.818, from MAX_SUPPORTED_ASPECT_RATIO. A
        /// 1080x1920 screen gives 1.778, false; 1080x2340 gives 2.167, true.
        /// </summary>
        public static bool IsNeedToAdjustAspect
        {
            get
            {
                var ratio = (float)Screen.height / Screen.width;
                return ratio >= MAX_SUPPORTED_ASPECT_RATIO.y / MAX_SUPPORTED_ASPECT_RATIO.x;
            }
        }

        /// <summary>
        /// Screens within the supported ratio get the full viewport; taller ones are cropped by a
        /// platform-specific method.
        /// </summary>
        internal static void AdjustCamForTallDevices(Camera camera)
        {
            if (IsNeedToAdjustAspect == false)
            {
                camera.rect = new Rect(0, 0, 1, 1);
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                UpdateCropIOS(camera);
            }
            else
            {
                UpdateCrop(camera);
            }
        }

        /// <summary>
        /// Fits an 11:20 viewport centered in the window. From AdjustCamForTallDevices the window
        /// is at most as wide as the target, so the last branch runs. For example, 1080x2340 gives
        /// aspect 0.4615 and ratio 0.4615 / 0.55 = 0.839, leaving bars of 0.080 above and below and
        /// a rect of (0, 0.080, 1, 0.839).
        /// </summary>
        public static void UpdateCrop(Camera cam)
        {
            var targetAspect = MAX_SUPPORTED_ASPECT_RATIO.x / MAX_SUPPORTED_ASPECT_RATIO.y;
            var windowAspect = (Screen.width + 0.0f) / Screen.height;
            if (Mathf.Approximately(windowAspect, targetAspect))
            {
                cam.rect = new Rect(0, 0, 1, 1);
            }
            else if (windowAspect > targetAspect)
            {
                // A window wider than 11:20 gets bars at the left and right instead.
                var ratio = targetAspect / windowAspect;
                var barWidth = (1f - ratio) / 2f;
                cam.rect = new Rect(barWidth, 0, ratio, 1);
            }
            else
            {
                var ratio = windowAspect / targetAspect;
                var barWidth = (1f - ratio) / 2f;
                cam.rect = new Rect(0, barWidth, 1, ratio);
            }
        }

        public static void UpdateCropIOS(Camera cam)
        {
        }
    }
}
