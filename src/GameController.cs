using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game Controller class.
/// Control the game logic, from the behavior of enemies to the status of the game.
/// </summary>
public class GameController : MonoBehaviour, EventListener
{
    //game status
    public enum GameStatu
    {
        NONE,
        //before game begin
        PENDING,
        //in game phase
        INGAME,
        //failed
        FAILD,
        //success
        SUCCESS,
        //pause
        PAUSED,
        //進遊戲初始化
        INIT
    }

    public static GameController instance;

    //玩家
    public vp_PlayerEventHandler m_Player;
    //總時間
    public int totalGameTime = 90;
    //剩餘時間
    protected int timeLeft;
    //game status
    protected GameStatu curStatu;

    private GameObject[] enemiesObjects;
    //Spwan point of enemies
    public List<Transform> enemiesSpwanPosition;
    //Count of total enemies
    public int enemiesCount;

    //UI pause
    public RectTransform rt_Pause;
    //UI Finish
    public RectTransform rt_Finish;
    //UI controllers
    public RectTransform rt_Controllers;

    //ac Start
    public AudioClip ac_Start;
    //ac Success
    public AudioClip ac_Success;
    //ac Failed
    public AudioClip ac_Failed;
    //audioSource
    public AudioSource audioSource;

    //當前關卡
    protected int level;
    protected int enemyDeathCounter;
    protected int enemyGenerated;
    //每個敵人獲得的獎勵
    public int rewardPerEnemy = 300;
    protected Dictionary<Transform, int> spawnPointUses;

    protected int reward;


    protected float enemyHealth = 10;
    private int enemiesPerWave = 3;
    private int alreadySpawnEnemyCount = 0;
    private int livePeople = 0;

    private float gameTimeTicket = 0;

    /// <summary>
    /// 場上存活的敵人數量
    /// </summary>
    public int LivePeople { get => livePeople; set => livePeople = value; }


    /// <summary>
    /// Init game elements
    /// </summary>
    public void Awake()
    {
        //引用自己
        instance = this;

        //get all enemy objects
        enemiesObjects = ResourceManager.GetInstance().GetEnemyObjects();
        //change skybox
        ChangeSkyBox();
    }

    /// <summary>
    /// 回宣告自己所註冊的事件給EventDispatch
    /// </summary>
    public void OnEnable()
    {
        //Enemy death event listener
        vp_GlobalEvent<Transform>.Register("EnemyDeath", new vp_GlobalCallback<Transform>(OnEnemyDeath));
        //獲取剩餘敵人訊息
        vp_GlobalEventReturn<string>.Register("GetEnemyInfo", new vp_GlobalCallbackReturn<string>(GetEnemyInfo));
        //獲取當前關卡
        vp_GlobalEventReturn<int>.Register("GetCurrentLevel", new vp_GlobalCallbackReturn<int>(GetCurrentLevel));
        vp_GlobalEventReturn<int>.Register("GetTimeLeft", new vp_GlobalCallbackReturn<int>(GetTimeLeft));



        //pause
        LeanTween.addListener((int)EventType.PAUSE, OnGamePause);
        //雙倍獎勵看廣告按鈕事件註冊
        LeanTween.addListener((int)EventType.END_DOUBLE, OnDoubleClick);

        //Update audio sources volume
        AudioSourcesVolume();
        RegisterEvent();
        TriggerNeedEvents();
        MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalingame");
        MyAdsManager.Instance.ShowAds(eMyAdsTypes.BANNER, "banneringame");


    }
    public void OnDisable()
    {
        //unregister event
        vp_GlobalEvent<Transform>.Unregister("EnemyDeath", new vp_GlobalCallback<Transform>(OnEnemyDeath));
        vp_GlobalEventReturn<string>.Unregister("GetEnemyInfo", new vp_GlobalCallbackReturn<string>(GetEnemyInfo));
        vp_GlobalEventReturn<int>.Unregister("GetCurrentLevel", new vp_GlobalCallbackReturn<int>(GetCurrentLevel));
        vp_GlobalEventReturn<int>.Unregister("GetTimeLeft", new vp_GlobalCallbackReturn<int>(GetTimeLeft));



        //pause
        LeanTween.removeListener((int)EventType.PAUSE, OnGamePause);
        //清除看廣告按鈕事件註冊
        LeanTween.removeListener((int)EventType.END_DOUBLE, OnDoubleClick);

        //unpause the game
        vp_TimeUtility.Paused = false;

        //removeMoney
        ArchiveData.GetInstance().UseMoney(-reward);

        UnRegisterEvent();
        MyAdsManager.Instance.HideAds(eMyAdsTypes.BANNER);
    }

    public void RegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
    }

    public void TriggerNeedEvents()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("ON_SENSITIVITY_VALUE_CHANGED_EVENT", ArchiveData.GetInstance().GetSensivityValue());
    }

    private void AudioSourcesVolume()
    {
        audioSource.volume = AudioManager.instance.GetSourcesVolume();
    }

    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
    }

    /// <summary>
    /// Statt the game
    /// </summary>
    private void Start()
    {
        if (m_Player == null)
        {
            m_Player = GameObject.FindGameObjectWithTag("Player").GetComponent<vp_PlayerEventHandler>();
        }

        if (!audioSource)
            audioSource = GetComponent<AudioSource>();

        // This only logs the problem; SpawnEnemy would still index the empty array.
        if (enemiesObjects.Length == 0)
            Debug.LogError("Dont have Emeny object to spwan!");


        // Spawn points come from objects tagged "spwan" only when none were assigned in the
        // inspector.
        if (enemiesSpwanPosition.Count == 0)
        {
            var go = GameObject.FindGameObjectsWithTag("spwan");
            for (int i = 0; i < go.Length; i++)
                enemiesSpwanPosition.Add(go[i].transform);
        }

        spawnPointUses = new Dictionary<Transform, int>();
        foreach (var item in enemiesSpwanPosition)
        {
            spawnPointUses.Add(item, 0);
        }

        SetGameStatu(GameStatu.INIT);

        enemyDeathCounter = enemyGenerated = 0;

        level = GameConst.GetInstance().currentMapLevel;
        var mapName = GameConst.GetInstance().currentMapName;
        PlayFabManager.instance.TriggerCustomEvent(Analytics.startPlayMapEvent + mapName + "_" + level);

        LoadingOnces.Instance.currentLevel = level;
        Debug.Log(LoadingOnces.Instance.currentLevel);

        var eStartCount = GameConst.GetInstance().enemyStartCount;
        var eMaxCount = GameConst.GetInstance().enemyMaxCount;


        // Each level after the first adds one enemy plus one extra, so with a start count of 5,
        // level 1 gives 5, level 2 gives 7 and level 3 gives 8, before the cap to the configured
        // maximum.
        enemiesCount = level != 1 ? eStartCount + (level - 1) + 1 : eStartCount;
        if(enemiesCount > eMaxCount)
        {
            enemiesCount = eMaxCount;
        }


        // Each level adds 2 HP and every full ten levels adds 8 more: level 1 gives 2, level 9
        // gives 18, level 10 gives 28.
        enemyHealth = 8 * (level / 10) + level * 2;

        timeLeft = totalGameTime;
        SetGameStatu(GameStatu.INGAME);

        if (audioSource && ac_Start)
            audioSource.PlayOneShot(ac_Start);


        // This runs after the max cap, so levels below 10 use waves of 2 and at most 8 enemies
        // whatever the configured maximum is.
        if (level < 10)
        {
            enemiesPerWave = 2;
            enemiesCount = enemiesCount > 8 ? 8 : enemiesCount;
        }


        //一開始不Spawn，等2s後開始，目的是為了讓LoadScene來得及加載一個乾淨的背景
        StartCoroutine(DelayTimeCallBack(2f, () => SpawnEnemy()));
        


    }

    private void Update()
    {
        if (curStatu == GameStatu.INGAME)
        {
            CheckGameStatu();
            GameTimeCounter();
        }
    }

    /// <summary>
    /// Random pick skybox ¬.¬
    ///</summary>
    private void ChangeSkyBox()
    {
        var skyBoxes = ResourceManager.GetInstance().SkyBoxList;
        if (skyBoxes.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, skyBoxes.Count);
            RenderSettings.skybox = skyBoxes[i];
        }
    }

    /// <summary>
    /// 雙倍獎勵
    /// </summary>
    /// <param name="evt"></param>
    protected void OnDoubleClick(LTEvent evt)
    {
        PlayFabManager.instance.TriggerCustomEvent(Analytics.watchRewardVideoAds + "_Settlement");
        if (AdIronSourcesManager.instance.IsRewardVideoLoaded())
        {
            //播video
            AdIronSourcesManager.instance.ShowRewardVideoArgument(OnVideoComplete, "videodouble");
        }
    }

    protected void OnVideoComplete(bool complete)
    {

        //如果看了廣告
        if (complete)
        {
            ArchiveData.GetInstance().SetPlayerTryWeaponName("Coin");
            PlayFabManager.instance.TriggerCustomEvent(Analytics.watchVideoAdsSuccess + "_Settlement");
            //雙倍獎勵 
            reward *= 2;
            if (rt_Finish)
            {
                rt_Finish.GetComponent<UIFinish>().isDoubleReward = true;
                rt_Finish.GetComponent<UIFinish>().SetReward(reward);
            }
        }
    }

    private string GetEnemyInfo()
    {
        return (enemiesCount - enemyDeathCounter) + "/" + enemiesCount;
    }

    public int GetLivePeople()
    {
        return enemiesCount - enemyDeathCounter;
    }

    /// <summary>
    /// Callback when a enemy be killed.
    /// Count the enemy death and check the game status
    /// </summary>
    /// <param name="t"></param>
    private void OnEnemyDeath(Transform t)
    {

        enemyDeathCounter++;
        // The property and the field refer to the same counter, so SpawnEnemy reads this
        // decremented value through livePeople.
        LivePeople -= 1;

        // Refills the wave only while unspawned enemies remain; SpawnEnemy tops it back up to
        // enemiesPerWave.
        if (LivePeople < enemiesPerWave && alreadySpawnEnemyCount < enemiesCount)
        {
            SpawnEnemy();
        }

        vp_GlobalEvent<int>.Send("UpdateEnemyRemain", enemiesCount - enemyDeathCounter);
    }

    /// <summary>
    /// On Button Game Pause Click
    /// </summary>
    /// <param name="obj"></param>
    private void OnGamePause(LTEvent obj)
    {
        // The pause event toggles, so each event flips between PAUSED and INGAME while the level
        // is in play, and the pause panel follows the new state.
        vp_TimeUtility.Paused = !vp_TimeUtility.Paused;

        vp_Utility.Activate(this.rt_Pause.gameObject, vp_TimeUtility.Paused);

        if (vp_TimeUtility.Paused && curStatu == GameStatu.INGAME)
        {
            SetGameStatu(GameStatu.PAUSED);
        }
        else if (!vp_TimeUtility.Paused && curStatu == GameStatu.PAUSED)
        {
            SetGameStatu(GameStatu.INGAME);
        }
    }

    public int GetCurrentLevel()
    {
        return level;
    }


    public int GetTimeLeft()
    {
        // timeLeft never drops below zero in GameTimeCounter, but the clamp keeps listeners from
        // ever seeing a negative value.
        return timeLeft >= 0 ? timeLeft : 0;
    }

    private int GetRemainEnemy()
    {
        return enemiesCount - enemyDeathCounter;
    }

    private int GetTotalEnemy()
    {
        return enemiesCount;
    }

    /// <summary>
    /// Generate enemies by the enemiesCount
    /// </summary>
    void SpawnEnemy()
    {
        int useLimit = 1;

        int restCount = enemiesCount - alreadySpawnEnemyCount;
        int inAreaRestCount = enemiesPerWave - livePeople;
        // When fewer enemies remain unspawned than one wave holds, spawn only what remains, capped
        // by free slots in the wave; otherwise fill the wave back up to enemiesPerWave live
        // enemies.
        // Example: enemiesPerWave 3, 2 left to spawn, 1 alive gives min(2, 2) = 2.
        int curSpawnCount = (restCount / enemiesPerWave < 1) ? (restCount <= 0 ? 0 : (inAreaRestCount < restCount ? inAreaRestCount : restCount)) : inAreaRestCount;

        // A negative count can arise when more enemies are alive than a wave holds, so it is
        // clamped to zero and the loop spawns nothing.
        curSpawnCount = curSpawnCount <= 0 ? 0 : curSpawnCount;

        for (int i = 0; i < curSpawnCount; i++)
        {
            //position
            int spawnPosIndex = UnityEngine.Random.Range(0, enemiesSpwanPosition.Count);
            Transform spawnTransform = null;
            int resetIndex = 0;
            // Walks the spawn points from a random start and takes the first one used fewer than
            // useLimit times; after each full lap without a hit useLimit rises by one, so points
            // are reused evenly before any gets a third enemy.
            while (true)
            {
                // This lookup needs every spawn point to be a key in spawnPointUses, which Start
                // fills from the same list.
                if (spawnPointUses[enemiesSpwanPosition[spawnPosIndex]] < useLimit)
                {
                    spawnTransform = enemiesSpwanPosition[spawnPosIndex];
                    break;
                }
                else
                {
                    resetIndex++;
                    spawnPosIndex++;
                    if (spawnPosIndex >= enemiesSpwanPosition.Count)
                        spawnPosIndex -= enemiesSpwanPosition.Count;

                    if ((resetIndex % enemiesSpwanPosition.Count) == 0)
                        useLimit++;
                }
                // Caps the search at 1000 steps; if it ends here spawnTransform is still null and
                // the position read below needs a non-null transform.
                if (resetIndex >= 1000)
                    break;
            }
            int enemyIndex = UnityEngine.Random.Range(0, enemiesObjects.Length);
            var go = Instantiate(enemiesObjects[enemyIndex]);
            go.transform.position = spawnTransform.position;
            var tNav = go.GetComponent<UnityEngine.AI.NavMeshAgent>();
            tNav.enabled = true;
            go.GetComponent<Health>().SetHP(enemyHealth);
            int ranType = UnityEngine.Random.Range(0, 2);
            if (ranType == 0)
                go.SendMessage("SetIdleBehavioueType", ParagonAI.BaseScript.IdleBehaviour.Wander);


            enemyGenerated++;

            spawnPointUses[spawnTransform] += 1;
        }

        LivePeople += curSpawnCount;
        alreadySpawnEnemyCount += curSpawnCount;

    }

    /// <summary>
    /// Count time left and trigger game over by outtime
    /// </summary>
    private void GameTimeCounter()
    {
        if (timeLeft > 0)
        {
            gameTimeTicket += Time.deltaTime;
            // Collects frame time and takes one second off at a time, keeping the remainder so
            // that no fractional time is lost between ticks.
            if (gameTimeTicket >= 1.0f)
            {
                timeLeft--;
                gameTimeTicket -= 1.0f;
            }
        }
        else
        {
            print("Time OUT!");
            SetGameStatu(GameStatu.FAILD);
            OnFinish(false);

        }

    }

    /// <summary>
    /// Check if the game have to end
    /// </summary>
    private void CheckGameStatu()
    {
        //success
        if (enemyDeathCounter >= enemyGenerated && enemyGenerated >= enemiesCount)
        {
            print("Success!");
            SetGameStatu(GameStatu.SUCCESS);
            OnFinish(true);
        }
        //faild
        else if (m_Player.Dead.Active)
        {
            OnFinish(false);
            SetGameStatu(GameStatu.FAILD);

        }

    }

    ///<summary>
    /// game end的廣告觸發
    ///</summary>
    private void GameEndAdsDeal()
    {
        LoadingOnces.Instance.playTimes++;
    }

    private void RateUsDeal()
    {
        // Shows the rating prompt on every fourth finished play, but only if the player has not
        // rated five stars and has not rated badly.
        if (LoadingOnces.Instance.playTimes % 4 == 0 && ArchiveData.GetInstance().GetIsRateUsFiveStars() == 0 && !LoadingOnces.Instance.isRatedUsBad)
        {
            StartCoroutine(ShowRateDelay(2f));
        }
    }

    IEnumerator ShowRateDelay(float time)
    {
        yield return new WaitForSeconds(time);
        AppAdvisory.VSRATE.RateUsManager.ShowRateUs(true);
    }

    /// <summary>
    /// Deal game success or failed
    /// </summary>
    /// <param name="success"></param>
    private void OnFinish(bool success)
    {
        StartCoroutine(OnFinishStep(success));
    }

    private IEnumerator OnFinishStep(bool success)
    {
        // The 2 s wait lets the final kill or death play out before the finish UI and the ad take
        // over.
        yield return new WaitForSeconds(2);

        Debug.Log("############: " + GameConst.GetInstance().currentMapLevel);
        // Levels that are multiples of 3 use the full-screen placement, and the rest use the
        // interval one.
        if (GameConst.GetInstance().currentMapLevel % 3 == 0)
            MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "fullscreenvideofinish");
        else
            MyAdsManager.Instance.ShowAds(eMyAdsTypes.INTERSTITIAL, "intervalfinish");
        vp_GlobalEvent.Send("GameOver");

        vp_Utility.Activate(rt_Finish.gameObject, true);
        vp_Utility.Activate(rt_Pause.gameObject, false);
        vp_Utility.Activate(rt_Controllers.gameObject, false);

        rt_Finish.GetComponent<UIFinish>().SetGameEndValue(success, totalGameTime - timeLeft);
        //log end play map
        var mapName = GameConst.GetInstance().currentMapName;
        // This logs the saved map level as it stands before the success branch below updates it.
        PlayFabManager.instance.TriggerCustomEvent(Analytics.endPlayMapEvent + mapName + "_" + ArchiveData.GetInstance().GetMapLevel(mapName));

        if (success)
        {

            var nextLevel = GameConst.GetInstance().currentMapLevel + 1;


            // Progress cannot go past the last level of the map, and the saved level is only
            // raised, never lowered, when an earlier level is replayed.
            GameConst.GetInstance().currentMapLevel = nextLevel > GameConfig.eachMapLevelCount ? GameConfig.eachMapLevelCount : nextLevel;
            if (GameConst.GetInstance().currentMapLevel > ArchiveData.GetInstance().GetMapLevel(GameConst.GetInstance().currentMapName))
            {
                ArchiveData.GetInstance().SetMapLevel(GameConst.GetInstance().currentMapName, GameConst.GetInstance().currentMapLevel);
            }


            if (ac_Success && audioSource)
                audioSource.PlayOneShot(ac_Success);
        }
        else
        {
            if (ac_Failed && audioSource)
                audioSource.PlayOneShot(ac_Failed);
        }


        //Get money
        reward = enemyDeathCounter * rewardPerEnemy;
        rt_Finish.GetComponent<UIFinish>().SetReward(reward);

        GameEndAdsDeal();

        RateUsDeal();

    }

    private void SetGameStatu(GameStatu s)
    {
        // Setting the same status again is a no-op.
        if (curStatu != s)
        {
            curStatu = s;
        }

    }

    IEnumerator DelayTimeCallBack(float time, Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();

    }

    
}
