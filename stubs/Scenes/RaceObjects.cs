// Stand-in for the race's objects in SOD's Unity scene "Game" and the prefabs the race spawns, as blank placeholders.
using UnityEngine;

public static partial class Scenes
{
    static void RaceObjects(Game game)
    {
        Transform road = Add<GameScene>(null, "GameScene").transform;
        for (int i = 0; i < 4; i++)
        {
            Add<MeshRenderer>(road, "Road" + i);
        }
        for (int i = 0; i < Global.ITEM_NAME.Length; i++)
        {
            // coal narrower than the moto, so it can be hit at the side; the police station wide
            float size = i == 5 ? 0.6f : i == 6 ? 3 : 1.5f;
            GameObject item = new GameObject(Global.ITEM_NAME[i]);
            item.AddComponent<BoxCollider>().size = new Vector3(size, 1, size);
            item.AddComponent<Item>().Type = i;
            Resources.Add("Item/" + item.name, item);
        }
        GameObject npc = new GameObject("NpcMoto");
        npc.AddComponent<BoxCollider>().size = new Vector3(1, 2, 2);
        npc.AddComponent<NpcCar>();
        Resources.Add("Car/NpcMoto", npc);

        GameObject police = new GameObject("PoliceCar");
        police.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
        police.AddComponent<Car>();
        AudioSource siren = police.AddComponent<AudioSource>();
        siren.clip = Resources.Load<AudioClip>("Sound/police");
        siren.loop = true;
        police.SetActive(false);
        game.policeCar = police.transform;
    }
}
