/*
 * Shop screen for one game stage. It derives a price for each Lototron prize from that prize's
 * chance and lets the player step through the prizes with the left and right buttons. On buy, it
 * deducts the price from the stored balance and increments the stored owned count that Lototron
 * reads for its owned marker. RisCat redraws the current item and the balance after each action
 * and every 20 frames.
 */
using UnityEngine;

public class MagazEtap : MonoBehaviour
{
    private SoundManager SM1;
    public int Etap;
    public Lototron FathLoto;
    public SpriteRenderer InMy;
    public Click ButLeft, ButRight, ButCup;
    private int idTank;
    private int kdr;
    public SpriteRenderer ColorSp;
    public SpriteRenderer MaintSp;
    public TextMesh TextBalance;
    public TextMesh TextPrice;
    public TextMesh NameTxt;
    private float Bablo;

    public Sprite[] SpriteAl = new Sprite[20];
    public float[] Prises = new float[20];
    public Color[] Coloex = new Color[20];
    public string[] NamesX = new string[20];
    // Start is called before the first frame update
    void Start()
    {
        SM1 = GameObject.FindObjectOfType<SoundManager>();
        // The 20-entry arrays must be at least as long as the Lototron prize list.
        for (int CD = 0; CD < FathLoto.PriztIm.Length; CD++)
        {

            SpriteAl[CD] = FathLoto.PriztIm[CD];
            Coloex[CD] = FathLoto.ColorsPrizes[CD];
            NamesX[CD] = FathLoto.Names[CD];
            // Rarer prizes cost more. The price starts as 100 over the chance, then doubles once
            // per pass of the loop below, where the count divides by 4 when even and by 3 when
            // odd. Chance 10 gives 10 and one doubling, so 20; chance 1 gives 100 and three
            // doublings, so 800.
            Prises[CD] = Mathf.Floor(100 / FathLoto.PrisesVeroyatn[CD]);
            int KD;
            KD = (int)Prises[CD];
             KD /= 5;
            while (KD > 0)
            {
                if (KD % 2 == 0) { KD /= 4; }
                else
                {
                    KD /= 3;
                }
                Prises[CD] *= 2;
            }
        }

        RisCat();
    }

    // Update is called once per frame
    void Update()
    {
        kdr++;
        // The periodic redraw picks up balance changes made elsewhere.
        if (kdr % 20 == 4)
        {
            RisCat();
        }

        if (ButRight.OnDown)
        {
            // Clearing OnDown consumes the press, so one click moves the selection only once.
            ButRight.OnDown = false;
            idTank++;
            if (idTank >= FathLoto.PriztIm.Length)
            {
                idTank--;
            }
            RisCat();
        }
        if (ButLeft.OnDown)
        {
            ButLeft.OnDown = false;
            idTank--;
            if (idTank < 0)
            {
                idTank++;
            }
            RisCat();
        }
        if (ButCup.OnDown)
        {
            ButCup.OnDown = false;

            if (Prises[idTank] <= PlayerPrefs.GetFloat("bablo"))
            {
                PlayerPrefs.SetFloat("bablo", PlayerPrefs.GetFloat("bablo") - Prises[idTank]);
                PlayerPrefs.SetInt("KolT" + Etap + idTank, PlayerPrefs.GetInt("KolT" + Etap + idTank) + 1);
                SM1.PlayEffect(3);
            }
            else
              SM1.PlayEffect(4);
            RisCat();

        }
    }


    private void RisCat()
    {
        ColorSp.color = Coloex[idTank];
        MaintSp.sprite = SpriteAl[idTank];
        TextPrice.text = "цена: " + GK.BigNumber(Prises[idTank]);
        NameTxt.text = NamesX[idTank];
        Bablo = PlayerPrefs.GetFloat("bablo");
        TextBalance.text = "Баланс: " + GK.BigNumber(Bablo) + "$";
        if (PlayerPrefs.GetInt("KolT" + Etap + idTank) >= 1) { InMy.color = new Color(1,1,1,1); }
        else
            InMy.color = new Color(1, 1, 1, 0);
    }
}
