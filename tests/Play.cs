/// <summary>What the tests read off a running level.</summary>
public static class Play
{
    /// <summary>A fresh level, past the loading wait: the player has control.</summary>
    public static Game Start()
    {
        var game = new Game();
        game.Do("wait 2");
        return game;
    }

    public static bool Shown(string name) => Game.Find(name).activeSelf;

    public static string Text(string name) => Game.Get<TMPro.TextMeshProUGUI>(name).text;
}
