namespace Belderix.Enum
{
    /// <summary>
    /// Every inventory item. The weapons come first: their values are the weapon indexes
    /// WeaponControl uses (PlayerInventoryAction passes type.GetHashCode()), with the knife,
    /// the melee slot, at 0.
    /// </summary>
    public enum InventoryType
    {
        Knife,
        Revolver,
        Pistol,
        MP5,
        AK47,
        M4,
        Famas,
        KrissVector,
        M249,
        AR,
        AWP48,
        AWP,
        BenelliM4,
        Remington870,
        M107,
        RPG,
        Grenade,
        Drinks,
        Foods,
        Shield,
        Health,
        Bomb,
        DefuseKit,
        Cash
    }

    /// <summary>
    /// The store tab an inventory item is listed under; Mission items (bomb, defuse kit, cash) are
    /// handed out by the game, not sold in a tab.
    /// </summary>
    public enum InventoryGroup
    {
        Weapon,
        Survival,
        Mission
    }

    public enum InventoryUpgradeType
    {
        ClipSize,
        FireRate,
        Damage,
        Range
    }

    public enum GraphicsSettings
    {
        Low,
        Medium,
        High
    }

    public enum GameType
    {
        Mission,
        BattleRoyal
    }

    public enum VehicleType
    {
        Car,
        Jeep,
        Truck
    }
}
