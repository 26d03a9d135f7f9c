using UnityEngine;

public class PoliceCar
{
    public float LastDeactiveTime;
    public PoliceCar(Transform trans) { }
    public void Active() { }
    public void UpdateSoundVolume() { }
}
