using UnityEngine;

/// <summary>
/// Makes a grid of copies of Template under itself, IntColich.x across by IntColich.y down.
/// Param[i, j] is copy i's child j.
/// </summary>
public class Copyter : MonoBehaviour
{
    public GameObject Template;
    public Vector2 IntColich = new Vector2(1, 1);
    public Vector2 Interval = new Vector2(1, 1);
    public GameObject[,] Param;

    void Start()
    {
        Start1();
    }

    public void Start1()
    {
        if (Param != null)
        {
            return;
        }
        Param = new GameObject[(int)(IntColich.x * IntColich.y), Template.transform.childCount];
        for (int i = 0; i < Param.GetLength(0); i++)
        {
            GameObject copy = Instantiate(Template);
            copy.transform.parent = transform;
            copy.transform.localPosition = new Vector3(Interval.x * (i % (int)IntColich.x), -Interval.y * (i / (int)IntColich.x), 0);
            for (int j = 0; j < Param.GetLength(1); j++)
            {
                Param[i, j] = copy.transform.GetChild(j).gameObject;
                // A number of its own for each part, so that each copy can be told apart.
                Param[i, j].name += i;
            }
        }
    }
}
