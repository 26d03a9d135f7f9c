/*
 * Keeps a static list of the cars on the road and moves, tests and removes them as a group. Join
 * puts a car on the road and adds it to cars, and Off takes it out and either hands it to its
 * PoliceCar or despawns it to the pool. UpdateActiveCars moves each listed car by its speed per
 * frame and takes off those behind a given z. InReach and FindSuitableMotoForAttack pick the
 * nearest car in a narrow band ahead.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Utils;

public class Car : MonoBehaviour
{
    public static List<Car> cars = new List<Car>();

    public float speed;
    public PoliceCar police;

    public bool InReach(Vector3 from)
    {
        Vector3 d = transform.position - from;
        // The car must be listed, hittable, between 5 and 80 units ahead in z and under 3 to
        // either side; e.g. a car at z 150 seen from z 100 is 50 ahead.
        return cars.Contains(this) && collider.enabled && d.z > 5 && d.z < 80 && Mathf.Abs(d.x) < 3;
    }

    public static Car FindSuitableMotoForAttack(Vector3 position)
    {
        Car target = null;
        foreach (Car car in cars)
        {
            // The lowest z among cars in reach wins, so the closest one ahead is picked; null
            // comes back when none is in reach.
            if (car.InReach(position) && (target == null || car.transform.position.z < target.transform.position.z))
            {
                target = car;
            }
        }
        return target;
    }

    public static bool HitTestWithActiveCars(BoxCollider collider)
    {
        return cars.Exists(car => car.collider.enabled && car.collider.bounds.Intersects(collider.bounds));
    }

    public static void UpdateActiveCars(float z)
    {
        // The loop runs over a copy because Off removes cars from the list during it.
        foreach (Car car in cars.ToArray())
        {
            car.transform.position += new Vector3(0, 0, car.speed * Time.deltaTime);
            if (car.transform.position.z < z)
            {
                car.Off();
            }
        }
    }

    public static void RemoveNotColliderCar()
    {
        foreach (Car car in cars.ToArray())
        {
            // Every car with its collider off is taken off, and a police car adds one to
            // destroyPoliceCarNum first.
            if (!car.collider.enabled)
            {
                if (car.police != null)
                {
                    LocalDB.destroyPoliceCarNum++;
                }
                car.Off();
            }
        }
    }

    public static void ClearActiveCars()
    {
        foreach (Car car in cars.ToArray())
        {
            car.Off();
        }
    }

    // onto the road, upright and hittable again
    public void Join(float x, float z, float speed)
    {
        transform.position = new Vector3(x, 0, z);
        transform.rotation = Quaternion.identity;
        collider.enabled = true;
        this.speed = speed;
        // List.Add does not check for an entry already there.
        cars.Add(this);
    }

    void Off()
    {
        cars.Remove(this);
        if (police != null)
        {
            // The police car is handed to PoliceCar.Off, which hides it and records the time its
            // respawn delay counts from.
            police.Off();
        }
        else
        {
            SafeObjPool<GameObject>.Despawn(gameObject);
        }
    }

    // the run is over: the police leaves with its siren
    void Update()
    {
        if (police != null && Game.Instance.state == Game.ST_OVER)
        {
            Off();
        }
    }

    void OnDestroy()
    {
        // The static list outlives scenes, so a destroyed car is dropped from it here.
        cars.Remove(this);
    }
}
