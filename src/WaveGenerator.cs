/*
 * A metronome in physics time. Each beat of 60/bpm seconds sets hitInterval for one fixed step and
 * plays a quiet beat sound. Every numOfIntervals-th beat instead restarts the single instantiated
 * Wave at this position and plays the pulse sound.
 */
using UnityEngine;

public class WaveGenerator : MonoBehaviour
{
    public GameObject waveObj;
    public Wave wave;

    public bool hitInterval;
    public float secs;
    public float secsOverall;
    public int currentInterval;

    public int numOfIntervals = 8;

    [Space]
    public AudioSource sfxSource;
    public AudioClip sfx_pulse;
    public AudioClip sfx_beat;

    public int bpm = 100;
    float intervalLength = 0.5f;

    private void Start()
    {
        wave = Instantiate(waveObj).GetComponent<Wave>();
    }

    private void FixedUpdate()
    {
        // At the default 100 bpm a beat lasts 0.6 s, so 8 beats give a pulse every 4.8 s.
        intervalLength = 60f / bpm;

        if (secs >= intervalLength)
        {
            // Subtracting the interval instead of zeroing carries any overshoot into the next
            // beat, so timing does not drift.
            secs -= intervalLength;
            hitInterval = true;
            currentInterval++;

            if (currentInterval == numOfIntervals)
            {
                currentInterval = 0;
                wave.Reset();
                wave.transform.position = transform.position;
                wave.gameObject.SetActive(true);
                wave.circle.gameObject.SetActive(true);

                if (sfxSource)
                {
                    sfxSource.PlayOneShot(sfx_pulse);
                }
            }
            else
            {
                if (sfxSource)
                {
                    sfxSource.PlayOneShot(sfx_beat, 0.35f);
                }
            }
        }
        else
        {
            hitInterval = false;
        }

        secs += Time.fixedDeltaTime;
        secsOverall += Time.fixedDeltaTime;
    }
}
