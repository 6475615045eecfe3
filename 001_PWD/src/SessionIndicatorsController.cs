/*
 * Drives the session HUD: player HP and currency labels, wave and stage counters, the pause
 * toggle, speed-up icons and the top-left buttons. Subscribe fills the labels from the session
 * manager and hooks the HP, currency and app-pause events; UnSubscribe unhooks them. Pause
 * handling combines _pauseState, which gates the toggle's collider, with the toggle's own value,
 * which is what is passed to the session manager. Button handlers forward to the session manager,
 * and hover handlers show localized tooltips through the modal controller.
 */
using PWD;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

public class SessionIndicatorsController : UIControllerSubordinate<SessionUiController>
{
    [SerializeField]
    private UILabel _hpIndicator;

    [SerializeField]
    private UILabel _primeIndicator;

    [SerializeField]
    private UIToggle _pauseToggle;

    [SerializeField]
    private Transform _pauseDisableIcon;

    [SerializeField]
    private BoxCollider2D _pauseCollider;

    [SerializeField]
    private GameObject _wavesIndicatorGo;

    [SerializeField]
    private UILabel _wavesLabel;

    [SerializeField]
    private UILabel _maxWavesLabel;

    [SerializeField]
    private GameObject _endlessPveElements;

    [SerializeField]
    private UILabel _epStageLabel;

    [SerializeField]
    private GameObject _leftTopButtons;

    [SerializeField]
    private GameObject _restartBtn;

    [SerializeField]
    private GameObject _optionsBtn;

    [SerializeField]
    private GameObject speedUpGlow;

    [SerializeField]
    private GameObject speedUp1;

    [SerializeField]
    private GameObject speedUp2;

    [SerializeField]
    private GameObject speedUp4;

    /// <summary>
    /// Starts at ENABLE, the enum's zero value; SetPauseState ignores any request equal to the
    /// current state.
    /// </summary>
    private PauseButtonState _pauseState;

    /// <summary>
    /// ENABLE and DISABLE change the collider and icon in SetPauseState, while PLAY and PAUSED are
    /// only recorded.
    /// </summary>
    public enum PauseButtonState
    {
        ENABLE,
        DISABLE,
        PAUSED,
        PLAY
    }

    public void Subscribe()
    {
        _hpIndicator.text = PWD.Core.SessionManager.PlayerHP.ToString();
        _primeIndicator.text = PWD.Core.SessionManager.SessionCurrency.ToString();
        SetSpeedUpButtonState(PWD.Core.SessionManager.SpeedState);
        // Removing each handler before adding it keeps repeated Subscribe calls from attaching it
        // twice.
        PWD.Core.SessionManager.OnPlayerHPChange -= OnHpChanged;
        PWD.Core.SessionManager.OnPlayerHPChange += OnHpChanged;
        PWD.Core.SessionManager.OnPlayerPrimeChange -= OnPrimeChanged;
        PWD.Core.SessionManager.OnPlayerPrimeChange += OnPrimeChanged;
        PWD.Core.OnAppPaused -= AppWasPaused;
        PWD.Core.OnAppPaused += AppWasPaused;
        ShowLeftTopButtons(true);
    }

    public void UnSubscribe()
    {
        PWD.Core.SessionManager.OnPlayerHPChange -= OnHpChanged;
        PWD.Core.SessionManager.OnPlayerPrimeChange -= OnPrimeChanged;
        PWD.Core.OnAppPaused -= AppWasPaused;
        // Leaves the top-left buttons shown, as Subscribe does.
        ShowLeftTopButtons(true);
    }

    public void SetActiveEndlessPve(bool flag)
    {
        _endlessPveElements.SetActive(flag);
    }

    public void SetActiveRestart(bool flag)
    {
        _restartBtn.SetActive(flag);
    }

    public void SetActiveOptions(bool flag)
    {
        _optionsBtn.SetActive(flag);
    }

    public void ShowLeftTopButtons(bool show)
    {
        _leftTopButtons.SetActive(show);
    }

    public void SetActiveWavesIndicator(bool flag)
    {
        _wavesIndicatorGo.SetActive(flag);
    }

    private void OnHpChanged(int hp)
    {
        _hpIndicator.text = hp.ToString();
    }

    private void OnPrimeChanged(int prime)
    {
        _primeIndicator.text = prime.ToString();
    }

    public void SetStage(int stage)
    {
        _epStageLabel.text = stage.ToString();
    }

    public void SetWaves(int currentWave, int maxWaves)
    {
        _wavesLabel.text = (currentWave).ToString();
        // The second label shows the waves left, not the total: wave 3 of 10 shows 7.
        _maxWavesLabel.text = (maxWaves - currentWave).ToString();
    }

    public void SetKeys(int keysOwned, int keysNeed)
    {
    }

    public void OnOptionsButton()
    {
        MagicDeck magicDeck = Ui.Get<SessionUiController>().MagicDeck;
        // While a spell is being cast, the button only cancels it; a second press leaves the
        // session.
        if (magicDeck.UsingMagic)
        {
            magicDeck.CancelCasting();
            return;
        }

        PWD.Core.SessionManager.LeaveSession();
    }

    public void OnRestartButton()
    {
        SessionManager mgr = PWD.Core.SessionManager;
        mgr.RestartSession();
    }

    public void SetEnablePauseBySessionState(SessionManager.State sessionState)
    {
        // Active and Paused enable the button, HardPause leaves its state untouched, and every
        // other state disables it.
        switch (sessionState)
        {
            case SessionManager.State.Active:
                SetPauseState(PauseButtonState.ENABLE);
                break;
            case SessionManager.State.Paused:
                SetPauseState(PauseButtonState.ENABLE);
                break;
            case SessionManager.State.HardPause:
                break;
            default:
                SetPauseState(PauseButtonState.DISABLE);
                break;
        }
    }

    private void SetPauseState(PauseButtonState state)
    {

        if (_pauseState == state)
            return;

        switch (state)
        {
            case PauseButtonState.ENABLE:
                _pauseCollider.enabled = true;
                _pauseDisableIcon.gameObject.SetActive(false);
                break;
            case PauseButtonState.DISABLE:
                _pauseCollider.enabled = false;
                _pauseDisableIcon.gameObject.SetActive(true);
                // Disabling also unchecks the toggle.
                _pauseToggle.value = false;
                break;
        }

        _pauseState = state;
    }

    public void UpdatePauseButtonState()
    {
        // Syncs the toggle's checked state with the session's pause flag without changing
        // _pauseState.
        _pauseToggle.value = PWD.Core.SessionManager.IsPaused;
    }

    public void OnPouseToggle()
    {
        // PLAY and PAUSED swap; from ENABLE or DISABLE the state stays as it is. In every case the
        // session pause follows the toggle's current value.
        if (_pauseState == PauseButtonState.PLAY)
        {
            SetPauseState(PauseButtonState.PAUSED);
        }
        else if (_pauseState == PauseButtonState.PAUSED)
        {
            SetPauseState(PauseButtonState.PLAY);
        }

        PWD.Core.SessionManager.SetPause(_pauseToggle.value);
    }

    public void SetSpeedUpButtonState(SessionManager.SpeedUpState speedUpState)
    {
        // The glow shows for every speed except x1, and each of x1, x2 and x4 lights its own icon.
        speedUpGlow.SetActive(speedUpState != SessionManager.SpeedUpState.x1);
        speedUp1.SetActive(speedUpState == SessionManager.SpeedUpState.x1);
        speedUp2.SetActive(speedUpState == SessionManager.SpeedUpState.x2);
        speedUp4.SetActive(speedUpState == SessionManager.SpeedUpState.x4);
    }

    public void OnSpeedUpButtonClick()
    {
        SessionManager mgr = PWD.Core.SessionManager;
        // The icons show whatever state the manager ends up in after toggling.
        mgr.ToggleSpeedUp(false);
        SetSpeedUpButtonState(mgr.SpeedState);
    }

    private void AppWasPaused(bool paused)
    {
        // Resuming the app never unpauses the session; only pausing is handled.
        if (!paused)
            return;

        // Acts only when the button is enabled and not already checked: the toggle is checked and
        // OnPouseToggle then passes true to SetPause.
        if (_pauseState == PauseButtonState.ENABLE && _pauseToggle.value == false)
        {
            _pauseToggle.value = !_pauseToggle.value;
            OnPouseToggle();
        }
    }

    public void OnHoverUIShowTooltip(UILocalize locComponent)
    {
        if (locComponent == null)
            return;

        string textKey = locComponent.key;
        // The localize component's key is parsed and formatted into the tooltip text, which is
        // anchored at that component's transform.
        string tipText = TextManager.ParseAndFormat(textKey);
        Ui.Get<ModalController>().Tooltip.Show(locComponent.transform, tipText);
    }

    public void OutHoverUIHideTooltip()
    {
        Ui.Get<ModalController>().Tooltip.Hide();
    }

}
