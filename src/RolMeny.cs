/*
 * Drags a list of buttons with the pointer inside the PosMin..PosMax rectangle and coasts on
 * release with decaying inertia. A short tap on a button is reported in OnDownID. Each frame,
 * Update reads which Click is held, runs a state machine in sost (0 idle, 1 press started, 2
 * dragging, 3 coasting) and then moves transform.localPosition. While a PolosaKrut scroll bar is
 * held, it overrides all of this and sets the position directly.
 */
using UnityEngine;

[AddComponentMenu("Ixvilor/RolMeny")]
public class RolMeny : MonoBehaviour
{
    [Tooltip("Id нажатой кнопки начиная с нуля (-1 кнопка не нажата)")]
    public int OnDownID = -1;
    [Tooltip("Если Min > Max Поменять местами")]
    public bool SwapForRectangle = true;
    [Header("Скрипт необходимо поместить на родительский обьект всего списка кнопок")]
    public Camera Camera1;
    public Click[] Buttons;
    private Click[] Buttons2;

    public Copyter CopyterButtons;
    public int CopyterParametrs;
    [Tooltip("Поле позади списка кнопок")]
    public Click FonButton;

    public Vector2 PosMin;
    public Vector2 PosMax;
    private int tt;
    [Tooltip("Полоса прокрутки")]
    public PolosaKrut Polosa;
    private int idDown = -2;
    private int idDown2 = -2;
    private int sost = 0;
    private Vector3 vkt1;
    //0 - спит
    //1 - нажно начало
    //2 - нажато
    //3 - продолжение
    private Vector3 Enerciya;
    private float PoslZ;
    private Vector3 tp1;
    private Vector3 tp2;
    // Use this for initialization
    void Start()
    {
        if (CopyterButtons != null)
        {
            CopyterButtons.Start1();
            // Generated buttons come from one parameter column of the Copyter grid and are
            // numbered after the fixed Buttons.
            Buttons2 = new Click[(int)(CopyterButtons.IntColich.x * CopyterButtons.IntColich.y)];

            for (int i = 0; i < Buttons2.Length; i++)
            {
                Buttons2[i] = CopyterButtons.Param[i, CopyterParametrs].GetComponent<Click>();
            }
        }
        else
        {
            Buttons2 = new Click[0];
        }
        float kl;
        // Swaps reversed bounds so the clamps below always see min at or below max.
        if (PosMin.x > PosMax.x) { kl = PosMax.x; PosMax.x = PosMin.x; PosMin.x = kl; }
        if (PosMin.y > PosMax.y) { kl = PosMax.y; PosMax.y = PosMin.y; PosMin.y = kl; }
    }

    // Update is called once per frame
    void Update()
    {
        // idDown is -2 when nothing is held, -1 for the background, and otherwise a button index;
        // the last pressed index wins. The previous frame's value is kept so the code knows which
        // button was released.
        idDown2 = idDown;
        idDown = -2;
        if (FonButton != null && FonButton.OnDown)
        {
            idDown = -1;
        }
        else
        {

            for (int i = 0; i < Buttons.Length; i++)
            {
                if (Buttons[i].OnDown)
                {
                    idDown = i;
                }
            }
            for (int i = 0; i < Buttons2.Length; i++)
            {
                if (Buttons2[i].OnDown)
                {
                    idDown = i + Buttons.Length;
                }
            }

        }
        if (idDown < -1)
        {
            tt = 0;
        }

        if (Polosa != null)
        {
            if (Polosa.OnDown)
            {
                sost = 0;
                tt = 0;
                idDown = -2;
                idDown2 = -2;
                // Maps the bar's value fraction linearly onto the rectangle: a value halfway
                // between MinValue and MaxValue places the list at the midpoint of PosMin and
                // PosMax.
                float pKt = (Polosa.Value - Polosa.MinValue) / (Polosa.MaxValue - Polosa.MinValue);
                tp1 = PosMin + (PosMax - PosMin) * pKt;
                tp1.z = transform.localPosition.z;
                transform.localPosition = tp1;
            }
        }

        //===Datchiki
        if (idDown == -2)
        {
            if (sost != 0)
            {
                // A release before the press turned into a drag counts as a tap on the previous
                // frame's button.
                if (sost == 1)
                {
                    Enerciya = new Vector3(0, 0, 0);
                    sost = 0;
                    OnDownID = idDown2;
                }

                else if (Enerciya.sqrMagnitude < 0.0001f)
                {
                    sost = 0;
                }
                else
                {
                    sost = 3;
                }
            }
        }
        else if (idDown == -1)
        {
            sost = 2;
            tt++;
        }
        else if (idDown >= 0)
        {
            tt++;
            // Holding a button for over 20 frames turns the press into a drag with no tap.
            if (tt > 20)
            {
                sost = 2;
            }
            else if (tt == 1)
            {
                sost = 1;
            }
        }

        //==Deistaviya
        if (sost == 1 || sost == 2)
        {
            if (tt == 1)
            {
                vkt1 = Camera1.ScreenToWorldPoint(Input.mousePosition);
                Enerciya = new Vector3(0, 0, 0);
            }
            tp1 = transform.localPosition;
            PoslZ = transform.localPosition.z;
            tp2 = Camera1.ScreenToWorldPoint(Input.mousePosition) - vkt1;
            tp1 += tp2;
            // Inertia is a running average that weights the old value 2 to 1 against this frame's
            // pointer movement.
            Enerciya = (Enerciya * 2 + tp2) / 3;
            tp1.x = Mathf.Min(PosMax.x, tp1.x);
            tp1.y = Mathf.Min(PosMax.y, tp1.y);
            tp1.x = Mathf.Max(PosMin.x, tp1.x);
            tp1.y = Mathf.Max(PosMin.y, tp1.y);
            tp1.z = PoslZ;
            transform.localPosition = tp1;
            vkt1 = Camera1.ScreenToWorldPoint(Input.mousePosition);
            // Moving over 0.1 world units in one frame switches to dragging, so the release will
            // not register a tap.
            if (tp2.sqrMagnitude > 0.01f)
            {
                sost = 2;
            }
        }
        else if (sost == 3)
        {
            if (tt == 1)
            {
                vkt1 = Camera1.ScreenToWorldPoint(Input.mousePosition);
                Enerciya = new Vector3(0, 0, 0);
            }
            PoslZ = transform.localPosition.z;
            tp1 = transform.localPosition;
            tp1 += Enerciya;
            // Inertia decays 10% a frame; starting from 0.1 per frame, it takes about 22 frames to
            // drop below the 0.01 stop threshold checked above.
            Enerciya *= 0.9f;
            tp1.x = Mathf.Min(PosMax.x, tp1.x);
            tp1.y = Mathf.Min(PosMax.y, tp1.y);
            tp1.x = Mathf.Max(PosMin.x, tp1.x);
            tp1.y = Mathf.Max(PosMin.y, tp1.y);
            tp1.z = PoslZ;
            transform.localPosition = tp1;
        }


    }
}
