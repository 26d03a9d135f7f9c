/*
 * Wraps one police Car that is switched on and off instead of pooled: Active puts it 150 ahead of
 * the player once it is inactive and BREAK_TIME seconds have passed since Off, and Off hides it,
 * stops the siren and stamps the time.
 */
using UnityEngine;

public class PoliceCar
{
    const float BREAK_TIME = 15;

    public float LastDeactiveTime;
    Car car;
    AudioSource siren;

    public PoliceCar(Transform trans)
    {
        car = trans.GetComponent<Car>();
        car.police = this;
        siren = trans.GetComponent<AudioSource>();
    }

    public void Active()
    {
        // LastDeactiveTime starts at 0, so the first call passes only after 15 seconds of
        // Time.time.
        if (!car.gameObject.active && Time.time - LastDeactiveTime > BREAK_TIME)
        {
            car.gameObject.SetActiveRecursively(true);
            car.Join(Random.Range(-2, 3) * 3f, Game.mycar_transform.position.z + 150, Global.START_CAR_SPEED.z * 0.7f);
            UpdateSoundVolume();
            siren.Play();
        }
    }

    public void Off()
    {
        car.gameObject.SetActiveRecursively(false);
        siren.Stop();
        LastDeactiveTime = Time.time;
    }

    public void UpdateSoundVolume()
    {
        siren.volume = LocalDB.soundVolume;
        siren.mute = LocalDB.soundOff;
    }
}
