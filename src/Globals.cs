/// <summary>
/// Values shared between the menu screens. currentLevelNumber is the level the level buttons
/// select (LevelBtnController marks the next level to play), and MissionSelection starts it.
/// </summary>
public static class Globals
{
    public static int currentLevelNumber = 1;
}
