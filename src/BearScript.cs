/*
 * Gives each bear one of four meshes at random, with a matching rotation and its own rest height.
 * While no finger holds it, each physics step pushes the body back up to that rest height.
 * Dragging it past a slightly higher threshold marks it outOfBox and tells menuScript to produce
 * the next tissue. After release it spins up to y = 50 in a coroutine and then strips its own
 * components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BearScript : MonoBehaviour
{
    public bool outOfBox = false;
    public Material invMAT;
    public Mesh mesh1, mesh2, mesh3, mesh4;
    private int MeshNum;
    private bool goingToFlyHigh = false;

    void Awake()
    {
        GetComponent<Rigidbody>().position = new Vector3(2, -1.05f, -11.06f);
        // With int arguments the upper bound is excluded, so MeshNum is 1 to 4 and the final else
        // handles 4.
        MeshNum = Random.Range(1, 5);


        if (MeshNum == 1)
        {
            GetComponent<MeshFilter>().mesh = mesh1;
            transform.localEulerAngles = new Vector3(0f, 0f, 0f);

        }
        else if (MeshNum == 2)
        {
            GetComponent<MeshFilter>().mesh = mesh2;
            transform.localEulerAngles = new Vector3(0f, -82.372f, 0f);

        }
        else if (MeshNum == 3)
        {
            GetComponent<MeshFilter>().mesh = mesh3;
            transform.localEulerAngles = new Vector3(0f, -82.372f, 0f);
        }
        else
        {
            GetComponent<MeshFilter>().mesh = mesh4;
            transform.localEulerAngles = new Vector3(0, 180f, 0);

        }
    }


    private void FixedUpdate()
    {
        if (MeshNum == 4)
        {
            // Rest heights are -1.9 for mesh 4, 1.11 for 1, -3.35 for 2 and 1.37 for 3.
            // MoveTowards changes only y, by at most 70 * Time.deltaTime per step, which is 1.4
            // units at a 0.02 s step.
            if (GetComponent<Rigidbody>().position.y < -1.9f && !outOfBox && !GetComponent<DraggingScript>().FingerHeldDown)
            {
                GetComponent<Rigidbody>().position =
                            Vector3.MoveTowards(GetComponent<Rigidbody>().position,
                            new Vector3(GetComponent<Rigidbody>().position.x, -1.9f, GetComponent<Rigidbody>().position.z), 70f * Time.deltaTime);
            }
        }
        else if (MeshNum == 1)
        {
            if (GetComponent<Rigidbody>().position.y < 1.11f && !outOfBox && !GetComponent<DraggingScript>().FingerHeldDown)
            {
                GetComponent<Rigidbody>().position =
                            Vector3.MoveTowards(GetComponent<Rigidbody>().position,
                            new Vector3(GetComponent<Rigidbody>().position.x, 1.11f, GetComponent<Rigidbody>().position.z), 70f * Time.deltaTime);
            }
        }
        else if (MeshNum == 2)
        {
            if (GetComponent<Rigidbody>().position.y < -3.35f && !outOfBox && !GetComponent<DraggingScript>().FingerHeldDown)
            {
                GetComponent<Rigidbody>().position =
                            Vector3.MoveTowards(GetComponent<Rigidbody>().position,
                            new Vector3(GetComponent<Rigidbody>().position.x, -3.35f, GetComponent<Rigidbody>().position.z), 70f * Time.deltaTime);
            }
        }
        else if (MeshNum == 3)
        {
            if (GetComponent<Rigidbody>().position.y < 1.37f && !outOfBox && !GetComponent<DraggingScript>().FingerHeldDown)
            {
                GetComponent<Rigidbody>().position =
                            Vector3.MoveTowards(GetComponent<Rigidbody>().position,
                            new Vector3(GetComponent<Rigidbody>().position.x, 1.37f, GetComponent<Rigidbody>().position.z), 70 * Time.deltaTime);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // goingToFlyHigh ensures the flight coroutine starts only once, and only after the finger
        // is lifted.
        if (!goingToFlyHigh && outOfBox && !GetComponent<DraggingScript>().FingerHeldDown)
        {
            flyUpHigh();
            goingToFlyHigh = true;
        }

        // Each exit threshold sits just above its rest height (1.11 to 1.3, -1.9 to -1.7, -3.35 to
        // -3.0, 1.37 to 1.5), so a small pull past rest counts as out.
        if (((MeshNum == 1) && GetComponent<Rigidbody>().position.y > 1.3f) || ((MeshNum == 4) && GetComponent<Rigidbody>().position.y > -1.7f)
            || ((MeshNum == 2) && GetComponent<Rigidbody>().position.y > -3.0f) || ((MeshNum == 3) && GetComponent<Rigidbody>().position.y > 1.5f))
        {
            // Setting outOfBox once means tissueOUT fires a single time, and it also switches off
            // the FixedUpdate lift.
            if (!outOfBox)
            {
                outOfBox = true;
                menuScript.stopProducingTissues = false;
                menuScript.Instance.tissueOUT();
            }

        }
    }


    private void DestroyAllComponents()
    {
        // Leaves the object in the scene, retagged and drawn with invMAT, with no physics, mesh,
        // dragging or this script.
        tag = "TissueDoneTag";
        GetComponent<MeshRenderer>().material = invMAT;
        Destroy(GetComponent<SphereCollider>());
        Destroy(GetComponent<Rigidbody>());
        Destroy(GetComponent<MeshFilter>());
        Destroy(GetComponent<DraggingScript>());
        Destroy(this);
    }

    public void flyUpHigh()
    {
        StartCoroutine(MoveFromTo(transform, GetComponent<Rigidbody>().position,
            new Vector3(GetComponent<Rigidbody>().position.x, 50, GetComponent<Rigidbody>().position.z), 23));

    }

    IEnumerator MoveFromTo(Transform objectToMove, Vector3 a, Vector3 b, float speed)
    {
        // step is the Lerp fraction per fixed step: speed over distance times fixedDeltaTime.
        // Rising from y 1.3 to 50 covers 48.7 units, so with a 0.02 s step, step ≈ 23 / 48.7 *
        // 0.02 ≈ 0.0094, about 106 steps or 2.1 s.
        float step = (speed / (a - b).magnitude) * Time.fixedDeltaTime;
        float t = 0;
        while (t <= 1.0f)
        {
            // Spins 15 degrees about y on every fixed step while rising.
            transform.Rotate(0f, 15f, 0f);
            t += step;
            objectToMove.position = Vector3.Lerp(a, b, t);
            yield return new WaitForFixedUpdate();
        }
        DestroyAllComponents();
    }
}
