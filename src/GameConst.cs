/// <summary>
/// The level being played and the enemy counts that GameController builds it from.
/// </summary>
public class GameConst
{
    private static GameConst instance;

    public int currentMapLevel = 1;
    public string currentMapName = "City";
    public int enemyStartCount = 5;
    public int enemyMaxCount = 15;

    public static GameConst GetInstance()
    {
        if (instance == null)
            instance = new GameConst();
        return instance;
    }
}
