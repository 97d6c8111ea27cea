using UnityEngine;

/// <summary>
/// Spawns effect prefabs at a steady rate of KolInSec per second.
/// </summary>
public class Spawner : MonoBehaviour
{
    public GameObject Prefab;
    private int kdr;
    public float Radiuse;
    private float KolSecX;
    public float KolInSec = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        KolSecX += Time.deltaTime * KolInSec;
        // Accumulated spawns are capped at 2.1, so a long frame spawns at most two at once.
        if (KolSecX > 2.1f) { KolSecX = 2.1f; }
        while (KolSecX >= 1)
        {
            GameObject HH = Instantiate(Prefab);
            // A slight negative z places spawns just in front of the spawner.
            HH.transform.position = transform.position + new Vector3(0, 0, -0.01f);
            HH.GetComponent<EffectCh>().AddRadiouse(Radiuse);
            KolSecX--;

        }

    }
}
