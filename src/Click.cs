using UnityEngine;

/// <summary>
/// A pressable object: OnDown is true from the pointer's press on it until its release.
/// </summary>
public class Click : MonoBehaviour
{
    public bool OnDown;

    void OnMouseDown()
    {
        OnDown = true;
    }

    void OnMouseUp()
    {
        OnDown = false;
    }
}
