// The host's part: the engine can't run here, so this builds in code what a level's scene holds,
// then runs frames until the level ends, printing what the HUD and the finish panel show.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Host
{
    public static vp_PlayerEventHandler player;
    public static SimpleHUD hud;

    /// <summary>
    /// Builds the scene in order: assets in Resources, then the player and spawn points, then the
    /// HUD and finish panel under a canvas, and last the GameController, which stays inactive until
    /// its fields are set.
    /// </summary>
    public static GameController BuildLevel()
    {
        var enemy = new GameObject("Enemy", typeof(NavMeshAgent), typeof(Health), typeof(ParagonAI.BaseScript)) { tag = "Enemy" };
        enemy.GetComponent<NavMeshAgent>().enabled = false;
        // Stored under Game/Enemy, the folder ResourceManager.GetEnemyObjects loads. The Enemy tag
        // is what Shoot searches for.
        Resources.Add("Game/Enemy/Soldier", enemy);
        Resources.Add("Game/SkyBox/Dusk", new Material());

        player = new GameObject("Player", typeof(vp_PlayerEventHandler)) { tag = "Player" }.GetComponent<vp_PlayerEventHandler>();
        player.Health.Value = 100;
        player.CurrentWeaponIndex.Value = 1;
        player.CurrentWeaponAmmoCount.Value = 30;
        player.CurrentWeaponClipCount.Value = 90;
        // Three points tagged "spwan", at x = 0, 10 and 20 with z = 20.
        for (int i = 0; i < 3; i++)
            new GameObject("SpawnPoint" + i) { tag = "spwan" }.transform.position = new Vector3(10 * i, 0, 20);
        new GameObject("AudioManager", typeof(AudioManager));

        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var hudObject = Child(canvas, "HUD", typeof(Image));
        // In Unity, a component added to an inactive object gets Awake only on activation. So
        // SimpleHUD starts after SetActive(true), when its children and texts exist.
        hudObject.SetActive(false);
        Child(hudObject, "Setting", typeof(Setting));
        Child(hudObject, "Button_Set", typeof(Button));
        Child(hudObject, "Button_GameShop", typeof(Button));
        Child(hudObject, "HeadShoot", typeof(DG.Tweening.DOTweenAnimation));
        Child(hudObject, "AdsPromotionIcon_parent", typeof(Image));
        Child(hudObject, "Image_HurtSelf", typeof(Image));
        hud = hudObject.AddComponent<SimpleHUD>();
        hud.enemyText = Child(hudObject, "Text_Enemy", typeof(Text)).GetComponent<Text>();
        hud.hpText = Child(hudObject, "Text_HP", typeof(Text)).GetComponent<Text>();
        hud.clipText = Child(hudObject, "Text_Clip", typeof(Text)).GetComponent<Text>();
        hud.clockText = Child(hudObject, "Text_Clock", typeof(Text)).GetComponent<Text>();
        hud.lvText = Child(hudObject, "Text_Level", typeof(Text)).GetComponent<Text>();
        hudObject.SetActive(true);

        var finish = Child(canvas, "Finish", typeof(Image));
        finish.SetActive(false);
        // Made in this order so that Main's GetComponentsInChildren gives result, time and reward
        // at indices 0, 1 and 2.
        foreach (var text in new[] { "Text_Result", "Text_Time", "Text_Reward" })
            Child(finish, text, typeof(Text));
        Child(finish, "Button_Double", typeof(Button));
        finish.AddComponent<UIFinish>();

        var level = new GameObject("GameController", typeof(AudioSource));
        // Kept inactive while its fields are filled, for the same Awake reason as the HUD.
        level.SetActive(false);
        var game = level.AddComponent<GameController>();
        game.audioSource = level.GetComponent<AudioSource>();
        game.enemiesSpwanPosition = new System.Collections.Generic.List<Transform>();
        game.rt_Finish = (RectTransform)finish.transform;
        game.rt_Pause = (RectTransform)Child(canvas, "Pause", typeof(Image)).transform;
        game.rt_Pause.gameObject.SetActive(false);
        game.rt_Controllers = (RectTransform)Child(canvas, "Controllers", typeof(Image)).transform;
        level.SetActive(true);
        return game;
    }

    public static GameObject Child(GameObject parent, string name, Type component)
    {
        var child = new GameObject(name, typeof(RectTransform), component);
        // With worldPositionStays false, the child keeps its local values under the parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // The player's weapon: a shot sends "Damage" to the first live enemy, as the kit's bullets do.
    public static bool Shoot(float damage)
    {
        // Enemies are taken in FindGameObjectsWithTag order. False means no enemy with hp above
        // zero was found.
        foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            if (enemy.GetComponent<Health>().hp > 0)
            {
                // This reaches Health.Damage, which sends EnemyDeath once hp falls to zero or
                // below; an enemy with hp 3 dies on the third shot of 1.
                enemy.SendMessage("Damage", damage);
                return true;
            }
        }
        return false;
    }

    static void Main()
    {
        var game = BuildLevel();
        // true includes the inactive panel. Index 0 is Text_Result, which stays empty until
        // SetGameEndValue writes Success or Failed.
        var finish = game.rt_Finish.GetComponentsInChildren<Text>(true);
        int second = -1;
        for (int frame = 1; finish[0].text == ""; frame++)
        {
            Engine.Frame(0.1f);
            // One shot every fifth frame, which is two shots a second at 0.1 s frames.
            if (frame % 5 == 0)
                Shoot(1f);
            // second starts at -1, so frame 1 prints 0s. Frames 10 and 20 then print 1s and 2s.
            if (frame / 10 > second)
            {
                second = frame / 10;
                Console.WriteLine("{0,3}s  enemies {1}  hp {2}  ammo {3}  clock {4}  level {5}", second,
                    hud.enemyText.text, hud.hpText.text, hud.clipText.text, hud.clockText.text, hud.lvText.text);
            }
        }
        Console.WriteLine("Finish panel: {0}, time {1}, reward {2}", finish[0].text, finish[1].text, finish[2].text);
        game.gameObject.SetActive(false);
        // Read after the level object is deactivated, so this includes anything the level saves
        // when it is disabled.
        Console.WriteLine("Saved money after leaving the level: " + PlayerPrefs.GetInt("Money"));
    }
}
