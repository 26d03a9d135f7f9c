// Stand-in for the race's objects in SOD's Unity scene "Game" and the prefabs the race spawns, as blank placeholders.
using UnityEngine;

public static partial class Scenes
{
    static void RaceObjects(Game game)
    {
        Add<GameScene>(null, "GameScene");
        game.policeCar = Obj(null, "PoliceCar").transform;
    }
}
