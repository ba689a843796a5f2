/*
 * Lets an object react to the wave: when a collider tagged "Wave" enters, or while it overlaps if
 * constantCheck is set, outputEvent runs, and the public methods here are the kind of actions such
 * an event can call. The last collider touched is kept for Push. Collision and transparency are
 * kept in step: opaque while the BoxCollider2D is on, 0.3 alpha while it is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WaveReciever : MonoBehaviour
{
    bool red;
    Collider2D coll;

    public bool constantCheck = false;
    public UnityEvent outputEvent;

    // Use this for initialization
    void Start()
    {
        // The collider check runs only if a Renderer exists, and in that case a BoxCollider2D is
        // required.
        if(GetComponent<Renderer>())
        {

            Color col = GetComponent<Renderer>().material.color;

            if (GetComponent<BoxCollider2D>().enabled)
            {
                GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, 1);
            }
            else
            {
                GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, 0.3f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        coll = col;

        print(col);

        if (!constantCheck)
        {
            if (col.tag == "Wave")
            {
                outputEvent.Invoke();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        coll = col;

        // Stay fires on every physics step of the overlap, so with constantCheck the event repeats
        // while the wave passes over.
        if (constantCheck)
        {
            if (col.tag == "Wave")
            {
                outputEvent.Invoke();
            }
        }
    }

    public void Flash()
    {
        // Each call alternates between red and white.
        red = !red;

        if (red)
        {
            GetComponent<Renderer>().material.color = Color.red;
        }
        else
        {
            GetComponent<Renderer>().material.color = Color.white;
        }
    }

    public void Push()
    {
        // A negative step makes MoveTowards move away from the last touched collider, at 5 units
        // per second.
        transform.position = Vector3.MoveTowards(transform.position, coll.transform.position, -5 * Time.deltaTime);
    }

    public void ToggleCollision()
    {
        GetComponent<BoxCollider2D>().enabled = !GetComponent<BoxCollider2D>().enabled;

        Color col = GetComponent<Renderer>().material.color;

        if (GetComponent<BoxCollider2D>().enabled)
        {
            GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, 1);
        }
        else
        {
            GetComponent<Renderer>().material.color = new Color(col.r, col.g, col.b, 0.3f);
        }
    }

    public void ShortOutCollision()
    {
        StartCoroutine(IShortOutCollision());
    }

    public IEnumerator IShortOutCollision()
    {
        print("col");
        GetComponent<BoxCollider2D>().enabled = false;
        // The colour is captured before fading, so the same RGB is restored, fully opaque, after
        // one second.
        Color temp = GetComponent<Renderer>().material.color;
        GetComponent<Renderer>().material.color = new Color(temp.r, temp.g, temp.b, 0.3f);

        yield return new WaitForSeconds(1);

        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<Renderer>().material.color = new Color(temp.r, temp.g, temp.b, 1f);
    }
}
