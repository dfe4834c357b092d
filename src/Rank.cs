/// <summary>
/// Letter ranks of a finished run, worst first; RankSystem relies on this order.
/// </summary>
public enum Rank
{
    D,
    C,
    B,
    A,
    S
}
