/// <summary>
/// Names the screens the game moves between: start, choose, game, share.
/// </summary>
public static class Enums
{
    public enum ScreenState
    {
        StartScreen,
        ChooseScreen,
        GameScreen,
        ShareMenu
    }
}
