namespace Belderix.Achievements
{
    /// <summary>
    /// The events an achievement counts. Saved values and keys use these names and numbers, so
    /// entries are only ever added at the end.
    /// </summary>
    public enum Type
    {
        EnemyKill,
        RescueMission,
        Tutorial,
        SniperKills,
        RpgKills,
        HeadShots,
        GrenadeKills,
        FistKills,
        BombPlanted,
        BombDefused,
        MissionCompleted,
        VehicleRescue,
        SkyDive,
        BattleKills
    }
}
