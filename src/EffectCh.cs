using UnityEngine;

/// <summary>
/// An effect made by Spawner: scattered around where it was made, then gone after its lifetime.
/// </summary>
public class EffectCh : MonoBehaviour
{
    public float TimeLife = 2;

    public void AddRadiouse(float Radiuse)
    {
        Vector3 sdvig;
        do
        {
            sdvig = new Vector3(Random.Range(-Radiuse, Radiuse), Random.Range(-Radiuse, Radiuse), 0);
        }
        while (sdvig.sqrMagnitude > Radiuse * Radiuse);
        transform.position = transform.position + sdvig;
        Destroy(gameObject, TimeLife);
    }
}
