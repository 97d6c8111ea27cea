using UnityEngine;

/// <summary>
/// A scroll bar along y: while held, Value follows the pointer from MinValue at the bar's
/// position to MaxValue Dlina above it, and the handle Ruchka moves with it.
/// </summary>
public class PolosaKrut : MonoBehaviour
{
    public Camera Camera1;
    public Transform Ruchka;
    public float Dlina = 1;
    public float MinValue = 0;
    public float MaxValue = 1;
    public float Value;
    public bool OnDown;

    void Update()
    {
        if (OnDown)
        {
            float dolya = (Camera1.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y) / Dlina;
            dolya = Mathf.Max(0, Mathf.Min(1, dolya));
            Value = MinValue + (MaxValue - MinValue) * dolya;
            Ruchka.localPosition = new Vector3(0, Dlina * dolya, Ruchka.localPosition.z);
        }
    }

    void OnMouseDown()
    {
        OnDown = true;
    }

    void OnMouseUp()
    {
        OnDown = false;
    }
}
