/*
 * Holds one gun's base stats and publishes itself as the static init in Awake. In Start it derives
 * effective stats from the upgrade levels in Core.myData.myGunsUpgrades, then scales them by the
 * active skin's bonus. When there is no Hungar_Camera, it passes zoom and hp to GUI_Controller.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class Gun_Controller : MonoBehaviour
{
    /// <summary>
    /// Whichever Gun_Controller runs Awake last becomes init.
    /// </summary>
    public static Gun_Controller init;

    public ObscuredString gName;
    public ObscuredInt ID;
    public ObscuredInt price;
    public ObscuredInt baseDmg;
    public ObscuredInt baseHP;
    public ObscuredFloat baseRS;
    public ObscuredFloat baseZoom;
    public ObscuredInt basePenChance;

    [HideInInspector]public ObscuredInt dmg;
    [HideInInspector]public ObscuredFloat reloadSpeed;
    [HideInInspector]public ObscuredInt penetrateChance;
    [HideInInspector]public ObscuredInt deflectChance;
    [HideInInspector]public ObscuredInt hp;
    [HideInInspector]public ObscuredFloat reduceDmg;
    [HideInInspector]public ObscuredFloat zoom;

    public ObscuredInt[] skinPrices;

    public Sprite myIcon;


    public void Awake()
    {
        init = this;
    }

    public void Start()
    {
        var data = Core.myData;
        // Column 0 of row ID adds baseDmg/20, in integer division, per level. For baseDmg 100 at
        // level 3: 100 + 3 * 5 = 115.
        dmg = (int)( baseDmg + data.myGunsUpgrades[ID, 0] * (baseDmg / 20));
        // Each level in column 1 takes 0.1 off the base reload value.
        reloadSpeed = ((float)baseRS - data.myGunsUpgrades[ID, 1] / 10f);
        penetrateChance = (int)(basePenChance + data.myGunsUpgrades[ID, 2]);
        // These two read the row for data.currentGun, not ID.
        deflectChance = data.myGunsUpgrades[data.currentGun, (int)UpgradesType.HardAngle];        
        // Multiplication runs before division. For baseHP 200 at level 2: 200 + 400/20 = 220.
        hp = (int)(baseHP + data.myGunsUpgrades[ID, 4] * baseHP / 20);
        reduceDmg = data.myGunsUpgrades[data.currentGun, 5];
        zoom = ((float)baseZoom - data.myGunsUpgrades[ID, 6]);

        // Each unit of GetActiveSkin adds 5%. A value of 2 gives 1.1, so damage 115 becomes 126
        // after the int cast.
        int sUP = Core.GetActiveSkin(ID) * 5;
        float skinMultiplier = 1 + (sUP / 100f);

        dmg = (int)(dmg * skinMultiplier);
        // Adds 0.45 after scaling.
        reloadSpeed = (reloadSpeed * skinMultiplier + 0.45f);
        penetrateChance = (int)(penetrateChance * skinMultiplier);
        hp = (int)(hp * skinMultiplier);
        reduceDmg = (int)(reduceDmg * skinMultiplier);
        zoom = (int)(zoom * skinMultiplier);

        if (Hungar_Camera.init == null)
        {
            GUI_Controller.init.ChengeMinZoom(zoom);
            GUI_Controller.init.HitPlayerChangeHp(hp);
        }
    }
}
