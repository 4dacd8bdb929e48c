/*
 * Drives the in-game overlay. Each frame it reads ammo and health from the player's event handler,
 * and enemy info and time left from global events, then writes them into whichever text fields are
 * assigned. It also times a hurt flash and a headshot banner and pulses the clock colour while
 * time is low. With no touches on screen, it counts a random idle delay for the promotion icon.
 * Awake publishes the static Instance, finds children by name and wires the buttons; Start
 * resolves the hurt image and the player before Update relies on them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class SimpleHUD : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this component, so other code can call ShowHurtImage or HeadShootEvent
    /// without holding a reference.
    /// </summary>
    public static SimpleHUD Instance;
    /// <summary>
    /// If left unassigned, Start finds one in the scene; Update reads it every frame whenever the
    /// clip or HP text is set.
    /// </summary>
    public vp_PlayerEventHandler player;

    public Text enemyText;
    public Text hpText;
    public Text clipText;
    public Text clockText;
    public Text lvText;
    public Color timeWarnColor = Color.red;
    public float timeWarnDuration = 1f;
    /// <summary>
    /// Seconds left below which the clock flashes; with 15, a reading of 14 starts the tween and a
    /// reading of 15 stops it.
    /// </summary>
    public int timeWarnThreshold = 15;

    /// <summary>
    /// Non-null while the colour warning is running, which stops Update from starting a second
    /// tween each frame.
    /// </summary>
    protected LTDescr timeWarningEvent;

    Image _img_HurtSelf;
    float _hurtTimeLeft;
    bool _isShowHurtImage;
    /// <summary>
    /// Seconds the hurt overlay stays visible after each ShowHurtImage call.
    /// </summary>
    float _hurtShowTime = 0.5f;
    Setting settingObj;
    Button settingBtn;
    Button _shopBtn;
    DOTweenAnimation _headShoot;
    Image _moreGameIcon;
    bool _isPromotionIconPlayedForward = false;
    bool _isStartPromotionCountDown = false;
    float _nextShowPromotionTime;
    float _promotionWaitingTime = 2f;

    void Awake()
    {
        Instance = this;
        settingObj = GameUtility.FindDeepChild<Setting>(gameObject, "Setting");
        settingBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Set");
        _headShoot = GameUtility.FindDeepChild<DOTweenAnimation>(gameObject, "HeadShoot");
        _moreGameIcon = GameUtility.FindDeepChild<Image>(gameObject, "AdsPromotionIcon_parent");
        _shopBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_GameShop");
        // Both panels start hidden; the settings button and HeadShootEvent turn them on.
        settingObj.gameObject.SetActive(false);
        _headShoot.gameObject.SetActive(false);
        EventTriggerListener.OnClickAddListener(_shopBtn, () => {
            // The shop click is forwarded only when a GameManager exists; otherwise the click does
            // nothing.
            if (GameManager.Instance != null)
            {
                GameManager.Instance.OnClickBuyBtn();
            }
        });
        EventTriggerListener.OnClickAddListener(settingBtn, () => {
            settingObj.gameObject.SetActive(true);
        });
    }
    // Use this for initialization
    void Start()
    {
        _img_HurtSelf = GameUtility.FindDeepChild<Image>(gameObject, "Image_HurtSelf");
        _img_HurtSelf.gameObject.SetActive(false);
        // Keeps the overlay image from catching pointer input meant for UI beneath it.
        _img_HurtSelf.raycastTarget = false;

        if (!player)
        {
            player = FindObjectOfType<vp_PlayerEventHandler>();
        }

        if (lvText)
        {
            lvText.text = GameConst.GetInstance().currentMapLevel.ToString();
        }

    }

    /// <summary>
    /// Each call resets the timer, so repeated hits extend the flash instead of stacking.
    /// </summary>
    public void ShowHurtImage()
    {
        _img_HurtSelf.gameObject.SetActive(true);
        _hurtTimeLeft = _hurtShowTime;
        _isShowHurtImage = true;
    }

    public void HeadShootEvent()
    {
        AudioManager.instance.PlayEffect(SoundType.Sound_HeadShoot);
        // Cancels a pending hide so an earlier headshot's 2.5 s timer cannot cut this banner
        // short; the name-based Stop only matches coroutines started by name, as below.
        StopCoroutine("HeadShootWaitingTime");
        _headShoot.gameObject.SetActive(true);
        // Rewinding before restarting replays the tween from its start even if it is mid-play.
        _headShoot.DORewind();
        _headShoot.DORestart();
        StartCoroutine("HeadShootWaitingTime");
    }

    IEnumerator HeadShootWaitingTime()
    {
        yield return new WaitForSeconds(2.5f);
        _headShoot.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (_isShowHurtImage)
        {
            // The check runs before the decrement: from 0.5 s with 0.2 s frames the value goes
            // 0.3, 0.1, -0.1, and the image hides on the fourth Update.
            if (_hurtTimeLeft <= 0)
            {
                _isShowHurtImage = false;
                _img_HurtSelf.gameObject.SetActive(false);
            }
            _hurtTimeLeft -= Time.deltaTime;
        }


        if (clipText)
        {
            // A weapon index of 0 is shown as "0/0"; any higher index shows ammo over clip count.
            if (player.CurrentWeaponIndex.Get() > 0)
            {
                clipText.text = player.CurrentWeaponAmmoCount.Get() + "/" + player.CurrentWeaponClipCount.Get().ToString();
            }
            else
            {
                clipText.text = "0/0";
            }
        }


        if (hpText)
        {
            int hp = (int)player.Health.Get();
            // The cast truncates, so 12.7 shows as 12, and a negative health shows as 0.
            hpText.text = hp >= 0 ? hp.ToString() : "0";
        }


        if (enemyText)
        {
            enemyText.text = vp_GlobalEventReturn<string>.Send("GetEnemyInfo");
        }


        if (clockText)
        {
            // warning
            int time = vp_GlobalEventReturn<int>.Send("GetTimeLeft");
            clockText.text = GameUtility.SecondToMinute(time);
            if (time < timeWarnThreshold)
            {
                if (timeWarningEvent == null)
                {
                    // Ping-pongs the clock text toward the warning colour over timeWarnDuration
                    // seconds each way until it is cancelled below.
                    timeWarningEvent = LeanTween.textColor(clockText.GetComponent<RectTransform>(), timeWarnColor, timeWarnDuration).setLoopPingPong();
                }
            }
            else
            {
                if (timeWarningEvent != null)
                {
                    // Cancels by id and clears the handle, so the next drop below the threshold
                    // starts a fresh tween.
                    LeanTween.cancel(timeWarningEvent.id);
                    timeWarningEvent = null;
                }
            }
        }

        if (GameConfig.isShowCornerMark)
        {
            // Any touch resets the idle countdown and retracts the icon if it is out.
            if (Input.touchCount > 0)
            {
                if (_isPromotionIconPlayedForward)
                {//如果要播放退出动画
                    DoPunchOut();
                }
                _isStartPromotionCountDown = false;
            }
            else
            {  //设备静止
                // Arms the countdown once per idle stretch with a random 2 to 4 s delay.
                if (!_isStartPromotionCountDown)
                {
                    _isStartPromotionCountDown = true;
                    _promotionWaitingTime = Random.Range(2f, 4f);
                    _nextShowPromotionTime = Time.time + _promotionWaitingTime;
                }
                // Once the delay passes without a touch and the icon is not marked as out,
                // DoPunchIn is called.
                if (Time.time > _nextShowPromotionTime && _isStartPromotionCountDown && !_isPromotionIconPlayedForward)
                {
                    DoPunchIn();
                }
            }
        }

    }

    private void DoPunchIn()
    {
    }

    /// <summary>
    /// Clears the shown flag and slides the icon back to anchored position zero over 1.2 s,
    /// snapping to whole pixels.
    /// </summary>
    private void DoPunchOut()
    {
        _isPromotionIconPlayedForward = false;
        _moreGameIcon.rectTransform.DOAnchorPos(Vector2.zero, 1.2f, true);
    }
}
