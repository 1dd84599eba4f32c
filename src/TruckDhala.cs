using UnityEngine;

/// <summary>
/// On each truck: tips the load by tilting the tipper body (dhala) once the truck has parked.
/// </summary>
public class TruckDhala : MonoBehaviour
{
    public Transform dhala;
    public float openAngle = 50;

    public void openDhala()
    {
        dhala.localRotation = Quaternion.Euler(-openAngle, 0, 0);
    }
}
