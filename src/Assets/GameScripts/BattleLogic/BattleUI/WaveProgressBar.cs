/*
 * Shows wave progress on an NGUI progress bar. init stores the wave count, zeroes the bar and lays
 * notches along the track. startWave then tweens the bar with iTween from its current value to the
 * fraction of waves reached, so init must run before startWave.
 */
using System.Collections;
using UnityEngine;

public class WaveProgressBar : MonoBehaviour
{
    public GameObject notchPrefab;
    public Transform notchesParent;
    public UISprite track;
    private UIProgressBar pBar;
    private int waveCount;
    private int currentWave;
    public string notchName = "ifg_el_progress_z";

    public void init(int waveCount_)
    {
        pBar = gameObject.GetComponent<UIProgressBar>();
        waveCount = waveCount_;
        currentWave = 0;
        pBar.value = 0f;
        createNotches();
    }

    public void startWave(int currentWave_, float waveDuration)
    {
        currentWave = currentWave_;
        // Example: wave 2 of 5 tweens the bar toward 0.4.
        float value = currentWave / (float)waveCount;

        // A zero duration is replaced with half a second.
        if (waveDuration == 0f)
        {
            waveDuration = 0.5f;
        }

        Hashtable args = new Hashtable();
        args.Add("from", pBar.value);
        args.Add("to", value);
        args.Add("time", waveDuration);
        args.Add("onupdate", "onUpdate");
        args.Add("oncomplete", "onComplete");
        iTween.ValueTo(gameObject, args);
    }

    private void onUpdate(float value)
    {
        pBar.value = value;
    }

    private void createNotches()
    {
        // Example: a track width of 500 and 5 waves give a step of 100 and notches at x 100, 200,
        // 300 and 400; the loop skips both ends.
        float step = (float)track.width / waveCount;

        for (int i = 1; i < waveCount; i++)
        {
            GameObject notch = Instantiate(notchPrefab) as GameObject;
            notch.transform.parent = notchesParent;
            notch.transform.localScale = Vector3.one;
            // The integer Random.Range excludes its upper bound, so the suffix is 1, 2 or 3.
            int variant = Random.Range(1, 4);
            notch.GetComponent<UISprite>().spriteName = notchName + variant;
            notch.transform.localPosition = new Vector2(step * i, 0f);
        }
    }
}
