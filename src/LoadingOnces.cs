/// <summary>
/// What the game keeps for the whole session, across levels.
/// </summary>
public class LoadingOnces
{
    private static LoadingOnces instance;

    public int currentLevel;
    public int playTimes;
    public bool isRatedUsBad;

    public static LoadingOnces Instance
    {
        get
        {
            if (instance == null)
                instance = new LoadingOnces();
            return instance;
        }
    }
}
