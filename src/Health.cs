using UnityEngine;

/// <summary>
/// An enemy's health. The shooter kit's bullets send it "Damage"; at zero it reports the death
/// once through the "EnemyDeath" event.
/// </summary>
public class Health : MonoBehaviour
{
    public float hp;

    public void SetHP(float value)
    {
        hp = value;
    }

    public void Damage(float amount)
    {
        if (hp <= 0)
            return;
        hp -= amount;
        if (hp <= 0)
            vp_GlobalEvent<Transform>.Send("EnemyDeath", transform);
    }
}
