namespace Belderix.Statistics
{
    /// <summary>
    /// The stats the game records. Each name is also the stat's PlayerPrefs key.
    /// </summary>
    public enum Type
    {
        EnemyKills,
        MissionsPlayed,
        MissionsCompleted,
        MissionsFailed,
        PlayTime
    }

    /// <summary>
    /// How a stat's value is shown: a plain number, or seconds as hh : mm : ss.
    /// </summary>
    public enum TextType
    {
        String,
        Time
    }
}
