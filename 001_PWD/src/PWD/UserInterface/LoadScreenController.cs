/*
 * Runs a load screen's fade transition. AnimateOpen and AnimateClose set IsWorking, start a
 * coroutine that plays a fade clip, wait for the clip's length, then clear IsWorking. The fade
 * sprite stays active after AnimateClose and is hidden only when the AnimateOpen clip ends.
 * Callers can poll IsWorking to learn when a clip has finished.
 */
using UnityEngine;
using PWD.Utils;
using System.Collections;

namespace PWD.UserInterface
{
    public class LoadScreenController : UIController
    {
       
        [SerializeField]
        private Camera _camera;

        [SerializeField]
        private Color _fadeColor;

        [SerializeField]
        private Shader _shader;

        [SerializeField]
        private Shader _defaultShader;

        [SerializeField]
        private UIAtlasedSprite _fade;

        [SerializeField]
        private Animator _loadingAnimation;

        [SerializeField]
        private Animation _fadeAnimation;

        /// <summary>
        /// True from an AnimateOpen or AnimateClose call until that call's clip length has elapsed.
        /// </summary>
        public bool IsWorking { get; private set; }
        protected override void Awake()
        {
            base.Awake();
            // Keeps the fade sprite hidden until the first transition starts.
            _fade.gameObject.SetActive(false);
        }

        public override void Reset()
        {
        }

        public void PushDownCamera()
        {
            // Camera depth sets draw order, and Unity renders higher-depth cameras later.
            // PushUpCamera's 4 draws this camera over cameras of lower depth, and PushDownCamera's
            // 1 draws it under cameras of depth above 1.
            _camera.depth = 1f;
        }

        public void PushUpCamera()
        {
            _camera.depth = 4f;
        }




        public void AnimateOpen()
        {
            IsWorking = true;
            StartCoroutine(StartTweens(true));

        }

        public void AnimateClose()
        {
            IsWorking = true;
            // NOTE: Из-за того что иногда слой подложки выключается раньше чем тап слоя - задник светился.
            _fade.alpha = 0.01f;
            StartCoroutine(StartTweens(false));
        }

        private IEnumerator StartTweens(bool forward )
        {
            _fade.gameObject.SetActive( true );
            // forward true (from AnimateOpen) hides the loading animation and plays FadeOut. false
            // (from AnimateClose) shows it and plays FadeIn.
            _loadingAnimation.gameObject.SetActive( !forward );
            _fadeAnimation.gameObject.SetActive( true );
            var animName = !forward ? "FadeIn" : "FadeOut";
            _fadeAnimation.Play( animName);
            var animTime = _fadeAnimation[ animName ].length;

            // Waits the clip's length in scaled game time instead of polling the animation, then
            // runs the matching finish step.
            yield return new WaitForSeconds( animTime );

            if(forward)
                CloseTweenFinished();
            else
                OpenTweenFinished();
        }

        private void OpenTweenFinished()
        {
            IsWorking = false;
        }

        private void CloseTweenFinished()
        {
            IsWorking = false;
            _fade.gameObject.SetActive(false);
        }
    }
}
