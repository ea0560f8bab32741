// The scene builders the start registers: one per scene name, doing Unity's part (objects, components, serialized values).
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Loading", LoadingScene.Build);
        Engine.RegisterScene("Hungar", HungarScene.Build);
        Engine.RegisterScene("Battle", BattleScene.Build);
        Engine.RegisterScene("TimeEasy", TimeLevelScene.Easy);
        Engine.RegisterScene("TimeMedium", TimeLevelScene.Medium);
        Engine.RegisterScene("TimeHard", TimeLevelScene.Hard);
    }
}
