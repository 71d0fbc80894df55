/*
 * Keeps a pool of UIWaveIndicator instances, one for each announced wave, and pins each one to the
 * screen point of its spawn position. UpdateWaveInfo hides every existing indicator and grows the
 * pool to the number of waves. It then fills and shows the first ones and fades out the rest, and
 * the pool never shrinks. UpdatePosition projects each spawn through the game camera into viewport
 * space, can clamp it inside a padded border and shrink the clamped ones, and then converts the
 * point to centred UI coordinates. It runs after each UpdateWaveInfo and, once Initialize has
 * subscribed it, whenever the touch controller reports a camera change.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.UI.Elements.Indicators
{
    public class UIWaveIndicatorManager : MonoSingleton<UIWaveIndicatorManager>
    {
        [SerializeField]
        private UIWaveIndicator _waveIndicatorPrefab;

        [SerializeField]
        private Transform _rootTransform;
        [SerializeField]
        private UIRoot _uiRoot;

        [SerializeField]
        private Camera _uiCamera;

        [Header("Placement")]
        [SerializeField]
        private bool _useScreenPadding = true;
        [SerializeField]
        [Tooltip("Min distance in % indicators need to be from screen borders."), Range(0,100)]
        private float _screenPadding = 10.0f;

        [Tooltip("Sets the time indicators are displayed before automatically disappearing.")]
        [SerializeField]
        private float _displayTime = 3.0F;
        [Tooltip("Sets the time it takes for indicators to fade in and out.")]
        [SerializeField]
        private float _fadeTime = 1.0F;
        /// <summary>
        /// Divisor for the scale of clamped indicators; across the inspector range of 1 to 4 they
        /// are shown between full size and a quarter size.
        /// </summary>
        [SerializeField, Range(1, 4)]
        private float _offscreenShrinkFactor = 2.0f;

        [Header("Debug")]
        [SerializeField]
        bool debugEnabled;

        /// <summary>
        /// Null until the first UpdateWaveInfo call; entries past _shownCount are hidden but kept
        /// for reuse.
        /// </summary>
        List<UIWaveIndicator> _indicators = null;
        /// <summary>
        /// Taken from GameCamera by the first UpdateWaveInfo call that finds one; while it is null,
        /// UpdatePosition does nothing.
        /// </summary>
        Camera _camera;

        bool _initialized;
        /// <summary>
        /// Number of waves passed to the last UpdateWaveInfo call, so only indicators that were
        /// showing get logged when hidden.
        /// </summary>
        int _shownCount;
        TouchController _touchController;

        Transform _cachedTransform;
        Transform CachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                    _cachedTransform = transform;

                return _cachedTransform;
            }
        }
        
        Vector3 RectScaleFactor
        {
            get
            {
                return (_rootTransform != null) ? _rootTransform.localScale : Vector3.one;
            }
        }

        /// <summary>
        /// Converts camera pixels to UI units on each axis. x uses the root's pixel size
        /// adjustment, and y uses the root's manual height divided by the camera height, so 1080 /
        /// 720 gives 1.5. It reads both _uiRoot and _camera.
        /// </summary>
        Vector2 ScreenFactor
        {
            get
            {
                float screenWidthAdjustmentFactor = _uiRoot.pixelSizeAdjustment;
                float screenHeightAdjustmentFactor = (float)_uiRoot.manualHeight / (float)_camera.pixelHeight;
                return new Vector2(screenWidthAdjustmentFactor,screenHeightAdjustmentFactor);
            }
        }

        public void Initialize(TouchController touchControllerInstance)
        {
            // Subscribes once; OnDestroy unsubscribes.
            if (!_initialized)
            {
                touchControllerInstance.CameraChanged += UpdatePosition;
                _touchController = touchControllerInstance;
                _initialized = true;
            }
        }

        public void UpdateWaveInfo(List<WaveIndicatorInfo> waves, bool keepActive = false, bool instantDisplay = false)
        {
            if(_indicators == null)
            {
                _indicators = new List<UIWaveIndicator>();
            } else
            {
                // Hide with no fade time sets alpha to zero at once, because StartCoroutine runs
                // FadeOut up to its first yield. Indicators shown again below therefore restart
                // their fade-in from zero.
                for(int i = 0; i < _indicators.Count; i++)
                {
                    UIWaveIndicator _indicator = _indicators[i];
                    // Only indicators that were active and within the last wave count are logged.
                    if (_indicator.gameObject.activeSelf && i < _shownCount)
                        XTDDebug.Log(string.Format("Wave indicator hidden: {0} {1}", _indicator.Info.count, _indicator.Info.type));
                    _indicator.Hide();
                }
            }

            // Without a prefab nothing is shown, even when the pool already holds enough
            // indicators.
            if(_waveIndicatorPrefab == null)
            {
                Debug.LogError("UIWaveIndicatorManager missing WaveIndicatorPrefab in inspector. Please assign it in the editor!");
                return;
            }

            if (_camera == null && GameCamera.instance)
                _camera = GameCamera.instance.gameCamera;

            // A null list counts as zero waves, which hides every indicator.
            int desiredWaves = waves != null ? waves.Count : 0;
            int difference = desiredWaves - _indicators.Count;

            // The pool only grows. With 5 indicators and 3 waves, none are created, and indicators
            // 3 and 4 fade out in the loop below.
            if(difference > 0)
            {
                for(int i = 0; i < difference; i++)
                {
                    UIWaveIndicator _indicator = Instantiate(_waveIndicatorPrefab, transform);
                    // New indicators start inactive, and are switched on when they get a wave below.
                    _indicator.SetActive(false);
                    _indicators.Add(_indicator);
                }
            }


            for(int i = 0; i < _indicators.Count; i++)
            {
                UIWaveIndicator _indicator = _indicators[i];
                // instantDisplay drops the fade time to zero and keepActive drops the display
                // time, so a kept indicator stays until a later update hides it.
                float fadeTime = instantDisplay ? 0 : _fadeTime;
                float displayTime = keepActive ? 0 : _displayTime;
                if (waves != null && i < desiredWaves)
                {
                    WaveIndicatorInfo _info = waves[i];
                    // Show does nothing on an inactive object.
                    _indicator.SetActive(true);
                    // Initialize runs before Show so that the sprite, the count and the Info read
                    // by UpdatePosition all match the new wave.
                    _indicator.Initialize(_info);
                    _indicator.Show(fadeTime, displayTime);
                    XTDDebug.Log(string.Format("Wave indicator: {0} {1} at {2}", _info.count, _info.type, _info.spawn));
                } else
                {
                    // Indicators beyond the wave count keep their old Info and are still
                    // positioned by UpdatePosition.
                    _indicator.Hide(fadeTime);
                }
            }

            _shownCount = desiredWaves;
            // Positions are set right away, so newly shown indicators do not wait for a camera
            // change.
            UpdatePosition();
        }

        /// <summary>
        /// Can also be run from the inspector's context menu. Returns early until both the pool and
        /// the camera exist.
        /// </summary>
        [ContextMenu("Update Position")]
        void UpdatePosition()
        {
            if (_indicators == null || _camera == null)
                return;

            for (int i = 0; i < _indicators.Count; i++)
            {
                bool isOffscreen = false;
                UIWaveIndicator _indicator = _indicators[i];
                Vector3 _goalPosition = _indicator.Info.spawn;
                Vector3 viewPoint = _camera.WorldToViewportPoint(_goalPosition);

                //Check if spawn currently off-screen and constrain to edges if desired
                if (_useScreenPadding)
                    viewPoint = GetPaddedViewportPoint(viewPoint, out isOffscreen);
       
                Vector3 _relativeScreenPoint = GetRelativeScreenPoint(viewPoint);
                // With padding off, a spawn outside the view keeps its unclamped point and full
                // size.
                float shrinkFactor = (_useScreenPadding && isOffscreen) ? _offscreenShrinkFactor : 1.0f;
                _indicator.Shrink(shrinkFactor);
                _indicator.UpdatePosition(_relativeScreenPoint);
            }
        }

        Vector3 GetRelativeScreenPoint(Vector3 viewportPoint)
        {
            // Starts from the manager's world position only to keep its z; x and y are replaced by
            // pixel offsets from the screen centre scaled by ScreenFactor. On a camera 1920 pixels
            // wide, viewport x 0.9 gives 0.9 * 1920 - 960 = 768 pixels, times the x factor.
            Vector3 _relativeScreenPoint = CachedTransform.position;
            Vector2 _screenFactor = ScreenFactor;

            _relativeScreenPoint.x = (viewportPoint.x * _camera.pixelWidth - (_camera.pixelWidth/2f)) * _screenFactor.x;
            _relativeScreenPoint.y = (viewportPoint.y * _camera.pixelHeight - (_camera.pixelHeight/2f)) * _screenFactor.y;

            return _relativeScreenPoint;
        }

        /// <summary>
        /// Limits the view port point to 0,1 range by applying padding.
        /// </summary>
        /// <param name="viewportPoint">View port point to apply padding to.</param>
        /// <param name="isOffscreen">Out parameter to check if view port point is outside 0,1 range.</param>
        /// <returns></returns>
        Vector3 GetPaddedViewportPoint(Vector3 viewportPoint, out bool isOffscreen)
        {
            // Each axis is clamped separately, so a point past a corner lands on the padded
            // corner. With 10 percent padding, (1.3, 0.5) becomes (0.9, 0.5) with isOffscreen
            // true, while a point already inside comes back unchanged with isOffscreen false. z,
            // the distance in front of the camera, is left as it is.
            Vector3 viewPoint = viewportPoint;
            float paddingMinPercent = _screenPadding * 0.01f;
            float paddingMin = paddingMinPercent;
            float paddingMax = 1.0f - paddingMinPercent;

            isOffscreen = viewPoint.x < paddingMin || viewPoint.x > paddingMax || viewPoint.y < paddingMin || viewPoint.y > paddingMax;

            if (isOffscreen)
            {
                if (viewPoint.x < paddingMin)
                    viewPoint.x = paddingMin;
                else if (viewPoint.x > paddingMax)
                    viewPoint.x = paddingMax;

                if (viewPoint.y < paddingMin)
                    viewPoint.y = paddingMin;
                else if (viewPoint.y > paddingMax)
                    viewPoint.y = paddingMax;
            }                       

            return viewPoint;    
        }

        protected override void OnDestroy()
        {
            // Unsubscribing stops the touch controller from calling UpdatePosition on a destroyed
            // manager.
            if (_touchController != null)
                _touchController.CameraChanged -= UpdatePosition;

            if(_indicators != null)
            {
                foreach(UIWaveIndicator _indicator in _indicators)
                {
                    Destroy(_indicator);
                }
            }
            base.OnDestroy();
        }
    }
}
