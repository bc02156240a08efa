/*
 * Each tissue spawns below the box, picks a material, and glides up to y = -1.7. Once the player
 * drags it above y = -1.1, it counts as pulled and plays a sound. It also reports to menuScript.
 * After the finger is released, it flies off toward a random point high above and destroys itself.
 * In random-color mode, consecutive tissues never share a color. A golden tissue drives the shared
 * golden particle from menuScript, keeps it at its position and stops it again when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TissueBehaviourScript : MonoBehaviour
{
    public bool outOfBox;
    private bool goingToFlyHigh;
    /// <summary>
    /// Static, so it holds the color of the last tissue spawned by any instance; this is what
    /// prevents the next tissue from repeating it.
    /// </summary>
    static int oldNum = 1;
    public Material color1;
    public Material color2;
    public Material color3;
    public Material color4;
    public Material color5;
    public Material color6;
    public Material color7;
    public Material invMAT;
    public Material teddyMAT;
    public Material goldMAT;
    public GameObject goldparticle;
    private bool goldentissuebool = false;
    private int ColorNum;

    public bool Disabled;

    void Start()
    {
        outOfBox = false;
        Disabled = false;
        goingToFlyHigh = false;
        ColorNum = 1;
        if (menuScript.RandcoloredTissue == true)
        {
            do
            {
                // The integer overload excludes the upper bound, so this yields 2 to 7, retried
                // until it differs from the previous tissue.
                ColorNum = Random.Range(2, 8);
            }
            while (ColorNum == oldNum);
            if (ColorNum == 2)
            {
                GetComponent<Renderer>().material = color2;
            }
            else if (ColorNum == 3)
            {
                GetComponent<Renderer>().material = color3;
            }
            else if (ColorNum == 4)
            {
                GetComponent<Renderer>().material = color4;
            }
            else if (ColorNum == 5)
            {
                GetComponent<Renderer>().material = color5;
            }
            else if (ColorNum == 6)
            {
                GetComponent<Renderer>().material = color6;
            }
            else
            {
                GetComponent<Renderer>().material = color7;
            }
            oldNum = ColorNum;

        }
        else if (menuScript.goldenTissue == true)
        {
            GetComponent<Renderer>().material = goldMAT;
            goldentissuebool = true;
            menuScript.Instance.goldenParticle.SetActive(true);
            menuScript.Instance.goldenParticle.GetComponent<ParticleSystem>().Play();
            menuScript.goldenTissue = false;
        }
        // Rotation stays frozen while rising from the spawn and is released once the tissue is
        // pulled out.
        GetComponent<Rigidbody>().freezeRotation = true;
        StartCoroutine(MoveFromSpawnTo(this.gameObject.transform.position, new Vector3(this.gameObject.transform.position.x, -1.7f, this.gameObject.transform.position.z), 80));
    }

    public void DestroyAllComps()
    {
        DisableGold();
        Destroy(this.gameObject);
    }

    public void DisableGold()
    {
        if (goldentissuebool == true)
        {
            menuScript.Instance.goldenParticle.GetComponent<ParticleSystem>().Stop();
            // Parks the shared particle at a fixed point, since later golden tissues reuse the
            // same object.
            menuScript.Instance.goldenParticle.transform.position = new Vector3(1.87f, -7.65f, -9.535559f);

        }
    }
    private void FixedUpdate()
    {
        if (!Disabled && goldentissuebool)
        {
            menuScript.Instance.goldenParticle.transform.position = this.transform.position;
        }

    }
    void Update()
    {
        if (!Disabled)
        {
            // goingToFlyHigh makes the release happen only once, so the fly-away coroutine is
            // never started twice.
            if (goingToFlyHigh == false)
            {
                if (outOfBox == true)
                {
                    if (GetComponent<DraggingScript>().FingerHeldDown == false)
                    {
                        // With the collider off, the departing tissue can no longer be grabbed or
                        // collide.
                        GetComponent<BoxCollider>().enabled = false;
                        flyUpHigh();
                        goingToFlyHigh = true;
                    }
                }
            }

            if (outOfBox == false)
            {
                // Crossing this height marks the pull; outOfBox then makes the sound and tissueOUT
                // fire only once.
                if (this.transform.position.y > -1.1f)
                {
                    outOfBox = true;
                    GetComponent<Rigidbody>().freezeRotation = false;
                    if (goldentissuebool == true)
                    {
                        GetComponent<Sounds>().playGoldSound();
                    }
                    else
                    {
                        GetComponent<Sounds>().PlayRandomSound();
                    }
                    menuScript.Instance.tissueOUT();
                }
            }
        }
    }

    public void flyUpHigh()
    {
        if (menuScript.RandcoloredTissue == true)
        {
            // Random-color mode flies away at twice the speed, with the extra tumbling in
            // MoveFromTo.
            StartCoroutine(MoveFromTo(this.transform.position, new Vector3(Random.Range(-40, 40), 50f, this.transform.position.z), 50));
        }
        else
        {
            StartCoroutine(MoveFromTo(this.transform.position, new Vector3(Random.Range(-40, 40), 50f, this.transform.position.z), 25));
        }
    }

    IEnumerator MoveFromTo(Vector3 a, Vector3 b, float speed)
    {
        // Step is the path fraction per physics tick: distance 50, speed 25 and fixedDeltaTime
        // 0.02 give 0.01, so about 100 ticks or 2 seconds. Lerp clamps the final t above 1 to b.
        float step = (speed / (a - b).magnitude) * Time.fixedDeltaTime;
        float t = 0;
        while (t <= 1.0f)
        {
            if (menuScript.RandcoloredTissue == true)
            {
                transform.Rotate(-3, 3, 0.5f);
            }
            transform.Rotate(0, 1, 0);
            t += step;
            transform.position = Vector3.Lerp(a, b, t);
            yield return new WaitForFixedUpdate();
        }
        // The tissue is removed only after reaching its target, and the golden particle is stopped
        // along with it.
        DestroyAllComps();
    }
    IEnumerator MoveFromSpawnTo(Vector3 a, Vector3 b, float speed)
    {
        // Same interpolation as MoveFromTo, but the tissue stays where it arrives and is not
        // destroyed.
        float step = (speed / (a - b).magnitude) * Time.fixedDeltaTime;
        float t = 0;
        while (t <= 1.0f)
        {
            t += step;
            transform.position = Vector3.Lerp(a, b, t);
            yield return new WaitForFixedUpdate();
        }
    }
}
