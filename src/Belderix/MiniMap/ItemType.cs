namespace Belderix.MiniMap
{
    /// <summary>
    /// Kind of a minimap entry (GameData.GetMiniMapItem).
    /// </summary>
    public enum ItemType
    {
        Player,
        Enemy,
        PickUp,
        Vehicle
    }
}
