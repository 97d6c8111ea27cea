/*
 * Schedules Unity Ads videos. TimeNow accumulates play time, persisted in PlayerPrefs, and a
 * normal video is allowed once TimeNow exceeds TimeSek unless Donate0 is 1. The start methods only
 * queue a request and spawn the banner object; Update shows the queued video when it is ready and
 * removes the banner.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Reklama : MonoBehaviour
{
    public string IDAppsAds;
    public float TimeNow;
    public GameObject ReklamBaner;
    private GameObject ReklamBaner1;
    private bool reklamaB;
    private bool reklamaS;
    public bool Ochki;
    public int OchkiS;
    private int nusOchk;
    public float TimeSek = 600;

    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(IDAppsAds, false);
        }
        if (PlayerPrefs.GetFloat("TimeAds") != 0)
        {
            TimeNow = PlayerPrefs.GetFloat("TimeAds");
        }
    }
    void Update()
    {
        TimeNow += Time.deltaTime;
        // Saving and showing happen only while the whole-second part of TimeNow is 3 modulo 4,
        // which means every frame of one second in four; a queued normal video takes priority over
        // a rewarded one.
        if ((int)Mathf.Abs(TimeNow) % 4 == 3)
        {
            PlayerPrefs.SetFloat("TimeAds", TimeNow);
            if (reklamaB)
            {
                if (Advertisement.IsReady("video"))
                {
                    Destroy(ReklamBaner1);
                    Advertisement.Show("video");
                    reklamaB = false;
                    Ochki = true;
                }

            }
            else if (reklamaS)//Если Хотим вознаграждение
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    Destroy(ReklamBaner1);
                    Advertisement.Show("rewardedVideo");
                    reklamaS = false;
                    OchkiS = nusOchk;
                }

            }
        }
    }

    public void StartReklam()
    {
        if (PlayerPrefs.GetInt("Donate0") != 1 && TimeNow > TimeSek)
        {
            reklamaB = true;
            ReklamBaner1 = Instantiate(ReklamBaner);
            ReklamBaner1.transform.parent = transform;
            ReklamBaner1.transform.localPosition = new Vector3(0, 0, 7);
            // Consumes one interval and keeps at most half of the rest: TimeSek 600 and TimeNow
            // 1500 leave 300, so the next video is 300 seconds away.
            TimeNow -= TimeSek;
            if (TimeNow > TimeSek / 2) { TimeNow = TimeSek / 2; }


        }
    }
    public void StartReklamS(int IdPriz)
    {
        nusOchk = IdPriz;
        reklamaS = true;
        ReklamBaner1 = Instantiate(ReklamBaner);
        ReklamBaner1.transform.parent = transform;
        ReklamBaner1.transform.localPosition = new Vector3(0, 0, 7);
        TimeNow -= TimeSek / 2;
        // A rewarded view pushes the next normal video back by half an interval. Falling below
        // -0.3 TimeSek resets TimeNow to a full -TimeSek: for example, 100 becomes -200, and then
        // -600.
        if (TimeNow < -TimeSek * 0.3f) { TimeNow = -TimeSek; }

    }
    public bool IsReadyS()//Готов ли..
    {
        return Advertisement.IsReady("rewardedVideo");
    }
    public bool IsReady()//Готов ли..
    {

        if (PlayerPrefs.GetInt("Donate0") != 1 && TimeNow > TimeSek)
        {
            return true;
        }

        return false;
    }
}
