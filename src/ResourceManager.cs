/*
 * Loads level assets from Resources through one lazily made instance. Nothing is cached, so each
 * call loads again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the level's assets from Resources.
/// </summary>
public class ResourceManager
{
    private static ResourceManager instance;

    public static ResourceManager GetInstance()
    {
        if (instance == null)
            instance = new ResourceManager();
        return instance;
    }

    public GameObject[] GetEnemyObjects()
    {
        return Resources.LoadAll<GameObject>("Game/Enemy");
    }

    public List<Material> SkyBoxList
    {
        // Each get builds a new list, so changes to the returned list are not kept.
        get { return new List<Material>(Resources.LoadAll<Material>("Game/SkyBox")); }
    }

    public GameObject GetParticleBlood()
    {
        // Gives null when no asset has that path.
        return Resources.Load<GameObject>("Game/Particle/Blood");
    }
}
