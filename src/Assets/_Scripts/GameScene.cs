using UnityEngine;
using System.Collections.Generic;

public class GameScene : MonoBehaviour
{
    public static GameScene Instance;
    public List<Item> list_items = new List<Item>();

    void Awake() { Instance = this; }
    public void UpdateItems() { }
    public void GenerateAllItems() { }
    public void UpdateGround() { }
    public void InitScene() { }
    public void DestroyGameScene() { }
}
