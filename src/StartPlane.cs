/*
 * Title-screen window that finds its Play, More and Rate buttons by child name. Play and More push
 * the map-choice and more-games windows onto UIMainController. Rate opens the configured Android
 * store URL. The in-game music is requested both when the window is entered and when the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartPlane : UIBaseWindow
{
    Button _playBtn;
    Button _moreBtn;
    Button _rateBtn;
    Text Text_Google;


    void Awake()
    {     
        _playBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonPlay");
        _moreBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonMore");
      
        _rateBtn = GameUtility.FindDeepChild<Button>(gameObject, "ButtonRate");
    
        EventTriggerListener.OnClickAddListener(_playBtn, onClickPlayBtn);
        EventTriggerListener.OnClickAddListener(_moreBtn, onClickMoreBtn);
        EventTriggerListener.OnClickAddListener(_rateBtn, onClickRateBtn);
    }

    void onClickPlayBtn()
    {
        UIMainController.GetInstance().Push(UIType.MapChoosePlane);
    }

    void onClickMoreBtn()
    {
        UIMainController.GetInstance().Push(UIType.MoreGame);
    }

    void onClickRateBtn()
    {
       Application.OpenURL(GameConfig.RateGameAndroidUrl);
    }

    public override void OnWindowEnter()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_InGame);
    }

    /// <summary>
    /// Repeats the music request so it also plays when the object is activated, not only through
    /// OnWindowEnter.
    /// </summary>
    void OnEnable()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_InGame);
    }

    void Update()
    {

    }
}
