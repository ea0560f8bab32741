/// <summary>
/// Columns of SaveDataClass.myGunsUpgrades.
/// </summary>
public enum UpgradesType
{
    HardAngle = 3
}
