using UnityEngine;

public class Loncs1 : MonoBehaviour
{
    public string LinckX;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Needs a collider on this object to receive the click.
    /// </summary>
    public void OnMouseDown()
    {
        Application.OpenURL(LinckX);
    }
}
