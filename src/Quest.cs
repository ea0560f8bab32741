/*
 * Serializable quest record: a goal type plus target count, current progress and reward, all held
 * as ObscuredInt. The numeric order of TypeQuest picks sprites and localization keys.
 */
using CodeStage.AntiCheat.ObscuredTypes;
[System.Serializable]
public class Quest {
    public TypeQuest myQType;
    public ObscuredInt count, progress, reward;
    public enum TypeQuest
    {
        killTanksPerGame,
        killTanksAll,
        killEliteTank,
        killMoto,
        killArtillery,
        breakTracks,
        playGame,
        killInRow
    }
}
