/*
 * Tops up NPC motos on the road, one per call, below Global.maxNpcCarNum.
 */
using UnityEngine;
using IceEngine.Utils;

public class NpcCar : Car
{
    public static void GenerateNpcCars()
    {
        if (cars.FindAll(car => car is NpcCar).Count < Global.maxNpcCarNum)
        {
            Car car = SafeObjPool<GameObject>.Spawn(Resources.Load("Car/NpcMoto") as GameObject).GetComponent<Car>();
            // Random.Range(-2, 3) gives -2 to 2, so lanes sit at x -6, -3, 0, 3 or 6.
            car.Join(Random.Range(-2, 3) * 3f, Game.mycar_transform.position.z + Random.Range(120f, 250f), Random.Range(0.5f, 0.8f) * Global.START_CAR_SPEED.z);
        }
    }
}
