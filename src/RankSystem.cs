/// <summary>
/// Turns ranks into the numbers stored as best scores, where 0 means no record yet.
/// </summary>
public static class RankSystem
{
    /// <summary>
    /// Higher is better; D gives 1 and S gives 5, so no real rank maps to 0.
    /// </summary>
    public static int RankToInt(Rank rank)
    {
        return (int)rank + 1;
    }
}
