/*
 * Plays sound effects by index. Each ZvukP array holds one variant per effect, and Start packs
 * them into a 5 by 20 table. PlayEffect picks a random variant among those present and plays it on
 * a temporary object that is destroyed after 7 seconds.
 */
using UnityEngine;



public class SoundManager : MonoBehaviour
{
    public AudioClip[] ZvukP1;
    public AudioClip[] ZvukP2;
    public AudioClip[] ZvukP3;
    public AudioClip[] ZvukP4;
    public AudioClip[] ZvukP5;
    public string[] ClipName;
    // Use this for initialization
    private AudioClip[,] ZvukP = new AudioClip[5, 20];
    private AudioClip aClip1;
    void Start()
    {
        // The effect count follows ZvukP1, which must hold at most 20 clips.
        for (int i = 0; i < ZvukP1.Length; i++)
        {
            ZvukP[0, i] = ZvukP1[i];
            if (ZvukP2.Length > i) { ZvukP[1, i] = ZvukP2[i]; }
            if (ZvukP3.Length > i) { ZvukP[2, i] = ZvukP3[i]; }
            if (ZvukP4.Length > i) { ZvukP[3, i] = ZvukP4[i]; }
            if (ZvukP5.Length > i) { ZvukP[4, i] = ZvukP5[i]; }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayEffect(int n)
    {
        int k, t = 0;
        // Counts the leading non-null variants, so a gap hides any later variants; with none, k is
        // 0 and a null clip is assigned.
        for (int i = 0; i < 5; i++)
        {
            if (ZvukP[i, n] == null)
            {
                break;
            }
            t++;
        }

        k = Random.Range(0, t);
        aClip1 = ZvukP[k, n];
        GameObject zvukObj = new GameObject();
        zvukObj.transform.position = transform.position;
        zvukObj.AddComponent<AudioSource>();
        zvukObj.GetComponent<AudioSource>().clip = aClip1;
        zvukObj.GetComponent<AudioSource>().Play();

        Destroy(zvukObj, 7);
    }
}
