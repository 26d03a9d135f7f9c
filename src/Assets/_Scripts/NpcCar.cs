using UnityEngine;

public class NpcCar : Car
{
    public static void GenerateNpcCars() { }
}
