/// <summary>
/// Named integer indices for the game's levels, from the splash screen at the default 0 through
/// transition at 8.
/// </summary>
public static class LevelIndex  {

	public static readonly int SPLASH_SCREEN;
	public static readonly int TITLE_SCREEN = 1;
	public static readonly int MAIN_GAME = 2;
    public static readonly int SPEEDING = 3;
    public static readonly int SNOW = 4;
    public static readonly int METEOR = 5;
    public static readonly int ENDING = 6;
    public static readonly int CREDITS = 7;
	public static readonly int TRANSITION = 8;
}
