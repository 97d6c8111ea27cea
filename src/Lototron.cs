/*
 * Spins a prize reel. StartLoto fills a 300-entry strip of prize indices by weighted draws and
 * picks a random stop position. Update then scrolls a pool of KolVisible cloned cards along that
 * strip, easing to a stop. Cards leaving one edge are recycled to the next strip index and
 * redrawn. On stopping, Returned gets the winning prize index and the win sound plays.
 */
using UnityEngine;

public class Lototron : MonoBehaviour
{
    /// <summary>
    /// void StartLoto(float PriseM, float Time); Запуск Лототрона
    /// int Returned; Значение Полученного приза если значени 0 то проиграл
    /// public float MaxSpd = 0.2f;//Скорость лототрона без ускорения
    /// public float NormSpd = 1;//Ускорение лототрона должно равно 1 если нет галопа
    /// </summary>
    // Start is called before the first frame update

    public SoundManager Sound1;
    public int Returned = -1;

    public GameObject PrefsP;
    public SpriteRenderer PetrentImag;
    public TextMesh PrefNames;
    public SpriteRenderer PrefColorIm;
    public SpriteRenderer PoiblSp;
    public Color[] ColorsPrizes;

    public string[] Names;
    public Sprite[] PriztIm;
    public float[] PrisesVeroyatn;
    public Vector3 Interval;
    public int KolVisible;
    private SpriteRenderer[] ColorsSp;
    private SpriteRenderer[] PoiblSps;
    private GameObject[] Obj;
    private SpriteRenderer[] ObjImage;
    private TextMesh[] ObjText;
    private int[] Idmin;
    private int IdminNext;
    private int[] IdP = new int[300];
    public string IndGame;
    private float PosNow = 100;
    private float PosPriz = 100;
    public float MaxSpd = 0.2f;
    public float NormSpd = 1;
    public Sprite Posibly;
    private int kt = 0, Pn1, Pn2;
    void Start()
    {
        Sound1 = GameObject.FindObjectOfType<SoundManager>();
        IdminNext = 0;
        Obj = new GameObject[KolVisible];
        ObjImage = new SpriteRenderer[KolVisible];
        ColorsSp = new SpriteRenderer[KolVisible];
        PoiblSps = new SpriteRenderer[KolVisible];
        ObjText = new TextMesh[KolVisible];
        Idmin = new int[KolVisible];
        // Clone children are matched by these names in the loop below, so the renaming must happen
        // before Instantiate for the lookups to find each card's renderers.
        PetrentImag.name = "$perIm";
        PrefNames.name = "$perTx";
        PrefColorIm.name = "$perCl";
        PoiblSp.name = "$perGa";
        for (int i = 0; i < KolVisible; i++)
        {
            Obj[i] = Instantiate(PrefsP);
            Obj[i].transform.parent = transform;
            int yt = Obj[i].transform.childCount;
            for (int i2 = 0; i2 < yt; i2++)
            {
                if (Obj[i].transform.GetChild(i2).name == "$perIm")
                {
                    ObjImage[i] = Obj[i].transform.GetChild(i2).GetComponent<SpriteRenderer>();
                }
                if (Obj[i].transform.GetChild(i2).name == "$perCl")
                {
                    ColorsSp[i] = Obj[i].transform.GetChild(i2).GetComponent<SpriteRenderer>();
                }
                if (Obj[i].transform.GetChild(i2).name == "$perTx")
                {
                    ObjText[i] = Obj[i].transform.GetChild(i2).GetComponent<TextMesh>();
                }
                if (Obj[i].transform.GetChild(i2).name == "$perGa")
                {
                    PoiblSps[i] = Obj[i].transform.GetChild(i2).GetComponent<SpriteRenderer>();
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (PosPriz > PosNow)
        {
            kt = 1;
            for (int i = 0; i < Obj.Length; i++)
            {
                Obj[i].transform.localPosition = Interval * (PosNow - Idmin[i] - 0.5f);
                ObjText[i].text = Names[IdP[Idmin[i]]];
                // A card more than half the pool length ahead is recycled to the next unused strip
                // index; with 5 cards that happens once PosNow - Idmin + 0.5 exceeds 2 (5/2 in
                // integer division).
                if (PosNow - Idmin[i] + 0.5 > Obj.Length / 2)
                {
                    Idmin[i] = IdminNext;
                    ObjImage[i].sprite = PriztIm[IdP[Idmin[i]]];
                    ColorsSp[i].color = ColorsPrizes[IdP[Idmin[i]]];
                    if (PlayerPrefs.GetInt("KolT" + IndGame + IdP[Idmin[i]]) == 0) { PoiblSps[i].sprite = null; }
                    else
                    { PoiblSps[i].sprite = Posibly; }
                    IdminNext++;
                }
            }

            // With NormSpd 1 the second term is PosNow plus 1% of the remaining gap, so the step
            // is capped at MaxSpd early and eases out near the end: a gap of 40 gives 0.4, capped
            // to 0.2, while a gap of 1 gives 0.01.
            PosNow = Mathf.Min(PosNow + MaxSpd, (PosNow * 99 / NormSpd + PosPriz) * NormSpd * 0.01f);

            Pn1 = (int)PosNow;
            if (Pn1 != Pn2) { Sound1.PlayEffect(1); }
            Pn2 = Pn1;

            // The 1% easing never quite reaches PosPriz, so a fixed nudge makes PosNow pass it and
            // the spin end.
            if (PosPriz - PosNow <= 0.03f)
            {
                PosNow += 0.002f;
            }
        }
        else
        if (PosNow - PosPriz < 5)
        {
            // The stop phase lasts while PosNow runs 5 past PosPriz at 0.05 a frame, about 100
            // frames; every card except the one on the winning index slides along local y.
            PosNow += 0.05f;
            for (int i = 0; i < Obj.Length; i++)
            {
                if (Idmin[i] != (int)PosPriz) Obj[i].transform.localPosition = Interval * (PosPriz - Idmin[i] - 0.5f) + new Vector3(0, 1, 0) * (PosNow - PosPriz);
            }
            // kt is 1 only on the first stop frame after a spin, so the result and the win sound
            // fire once.
            if (kt == 1)
            {
                Returned = IdP[(int)PosPriz];
                Debug.Log(Returned);
                Sound1.PlayEffect(2);
            }
            kt = 2;
        }
    }
    /// <summary>
    /// Time scales the travel: Time 1 puts PosPriz at 30 to 40 plus a fraction, which is 20 to 30
    /// slots past the start at 10; (int)PosPriz indexes IdP, so it must stay below 300.
    /// </summary>
    public void StartLoto(float PriseM, float Time)
    {
        for (int i = 0; i < IdP.Length; i++)
        {
            IdP[i] = Veroyatnost(PriseM);
        }
        PosNow = 10;
        PosPriz = Random.Range(30 * Time, 40 * Time) + rnd();
        StartChet();
    }
    private void StartChet()
    {
        for (int i = 0; i < Obj.Length; i++)
        {
            Idmin[i] = (int)PosNow + i - Obj.Length / 2;
            IdminNext = Idmin[i] + 1;
        }
    }
    /// <summary>
    /// Each prize gets a fresh roll in (0,100) and is kept when the roll is within its chance times
    /// UvVer and at most 25. Later hits overwrite earlier ones, and 0 is the default. For example,
    /// a weight of 10 with UvVer 1 hits about 10% of the time.
    /// </summary>
    private int Veroyatnost(float UvVer)
    {
        float rt = 100 * rnd();
        int IdPriz = 0;
        for (int I = 0; I < PrisesVeroyatn.Length; I++)
        {
            rt = 100 * rnd();
            if (PrisesVeroyatn[I] * UvVer >= rt && 25 >= rt)
            {
                IdPriz = I;
            }

        }
        return IdPriz;
    }
    private float rnd()
    {
        return (float)(Random.Range(1, 100000000)) / 100000000;
    }
}
