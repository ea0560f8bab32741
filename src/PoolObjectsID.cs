/// <summary>
/// FastPool ids of the battle pools GUI_Controller takes from. The canvas pools sit beside the HP
/// bars (500, icons 502 and 503; 501 is the bomb effect), the support units beside the ally tank
/// (1502).
/// </summary>
public static class PoolObjectsID
{
    public const int MSG = 504;
    public const int DMG = 505;
    public const int DMGARMOR = 506;
    public const int AIR = 1500;
    public const int KATUSHA = 1501;
    public const int MINE = (int)FastPoolManager.PoolName.Mine;
}
