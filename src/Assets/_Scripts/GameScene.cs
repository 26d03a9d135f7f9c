/*
 * Owns the road tiles, which are its children, and the items laid on the road. InitScene clears
 * items and cars and lines the tiles up one TILE apart from -TILE, then UpdateGround moves each
 * tile the camera has passed to the front. Lay spawns a pooled item prefab and lists it so
 * UpdateItems can spin it and DestroyGameScene can despawn it.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Utils;

public class GameScene : MonoBehaviour
{
    const float TILE = 100;

    public static GameScene Instance;
    public List<Item> list_items = new List<Item>();

    void Awake()
    {
        Instance = this;
    }

    public void UpdateItems()
    {
        foreach (Item item in list_items)
        {
            // Only types below 5 spin; the turn is a fixed amount per call, so its speed follows
            // the frame rate.
            if (item.Type < 5)
            {
                item.transform.RotateAroundLocal(Vector3.up, 0.05f);
            }
        }
    }

    public void GenerateAllItems()
    {
        // Integer Random.Range excludes its max, so any of the seven names can come; the item
        // lands 200 ahead of the player with x between -7 and 7.
        Lay(Random.Range(0, Global.ITEM_NAME.Length), new Vector3(Random.Range(-7f, 7f), 0, Game.mycar_transform.position.z + 200));
    }

    public Item Lay(int type, Vector3 position)
    {
        GameObject go = SafeObjPool<GameObject>.Spawn(Resources.Load("Item/" + Global.ITEM_NAME[type]) as GameObject);
        go.transform.position = position;
        Item item = go.GetComponent<Item>();
        list_items.Add(item);
        return item;
    }

    // tiles that fall behind the camera go to the front
    public void UpdateGround()
    {
        float z = Camera.main.transform.position.z;
        foreach (Transform tile in transform)
        {
            if (tile.position.z + TILE / 2 < z)
            {
                // A shift of TILE times the tile count puts the tile after the last one; e.g.
                // tiles at -100, 0 and 100 with the camera at z 40: the first one's far edge -50
                // is behind, so it moves to 200.
                tile.position += new Vector3(0, 0, TILE * transform.childCount);
            }
        }
    }

    public void InitScene()
    {
        DestroyGameScene();
        Car.ClearActiveCars();
        // The first tile starts one TILE behind z 0, so ground also lies behind the start.
        float z = -TILE;
        foreach (Transform tile in transform)
        {
            tile.position = new Vector3(0, 0, z);
            z += TILE;
        }
    }

    public void DestroyGameScene()
    {
        foreach (Item item in list_items)
        {
            item.Dispose();
        }
        list_items.Clear();
    }
}
