/*
 * An expanding circular trigger that starts hidden, grows by waveSpeed per second once active, and
 * hides itself past radius 60, with a Circle object resized and shown alongside it. WaveGenerator
 * calls Reset, moves it and reactivates it for each pulse.
 */
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class Wave : MonoBehaviour
{
    CircleCollider2D wave;
    public Circle circle;

    public float waveStartR = 0.5f;
    public float waveSpeed = 8;

    // Use this for initialization
    void Start()
    {
        wave = GetComponent<CircleCollider2D>();
        wave.isTrigger = true;
        wave.radius = waveStartR;
        circle.radius = waveStartR;
        gameObject.SetActive(false);
        circle.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        wave.radius += waveSpeed * Time.deltaTime;
        circle.radius = circle.xradius + waveSpeed * Time.deltaTime;

        // With the defaults, growing from 0.5 to 60 at 8 units per second takes about 7.4 seconds.
        if (wave.radius > 60)
        {
            gameObject.SetActive(false);
            circle.gameObject.SetActive(false);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        if (Application.isPlaying)
        {
            Gizmos.DrawWireSphere(transform.position, wave.radius);
        }
    }

    public void Reset()
    {
        wave.radius = waveStartR;
        circle.radius = waveStartR;
    }
}
