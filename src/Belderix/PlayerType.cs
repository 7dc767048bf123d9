namespace Belderix
{
    /// <summary>
    /// The character the player plays as (CharacterSelection stores it in GameData).
    /// </summary>
    public enum PlayerType
    {
        Soldier,
        Gangster
    }
}
