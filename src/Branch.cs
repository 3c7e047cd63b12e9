/*
 * Drives one falling branch: on start it gets a Rigidbody2D whose gravity scale is Speed, and a
 * coroutine spins it each physics step. The branch is removed when the game manager's BranchStop
 * flag is set, when it falls below the Bottom object, or when it is clicked, and only the click
 * adds to the branch count. Each removal path ends in DestroyObj, whose destroyed flag ends the
 * spin loop.
 */
using UnityEngine;
using System.Collections;

public class Branch : MonoBehaviour
{
    public float Speed = 0.25f;
    public GameObject PickUpEffect;
    public SpriteRenderer BranchRender;
    public float RotationSpeed = 5f;

    Rigidbody2D body;
    bool destroyed = false;
    bool stopRotate = false;

    void Start()
    {
        // Rotation is frozen on the body, so the only turning comes from the Rotate coroutine.
        body = gameObject.AddComponent<Rigidbody2D>();
        body.gravityScale = Speed;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        StartRotate();
    }

    void FixedUpdate()
    {
        if (GameManager.Instance.BranchStop)
        {
            DestroyBranch();
        }
    }

    public void TurnOffCollider()
    {
        // Uses the circle collider when there is one, otherwise assumes a box collider.
        if (GetComponent<CircleCollider2D>())
        {
            GetComponent<CircleCollider2D>().enabled = false;
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public void TurnOnCollider()
    {
        if (GetComponent<CircleCollider2D>())
        {
            GetComponent<CircleCollider2D>().enabled = true;
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void DestroyBranch()
    {
        TurnOffCollider();
        Destroy(BranchRender);
        DestroyObj();
    }

    void OnMouseDown()
    {
        GatherBranch();
    }

    public void GatherBranch()
    {
        TurnOffCollider();
        GameManager.Instance.UpdateBranches(1);
        Destroy(BranchRender);
        Destroy(body);
        DestroyObj();
    }

    void DestroyObj()
    {
        // Set first so that Rotate exits at its next check.
        destroyed = true;
        Destroy(gameObject);
        StopAllCoroutines();
    }

    public void StopRotate()
    {
        stopRotate = true;
    }

    public void StartRotate()
    {
        stopRotate = false;
        // Each call starts another loop, so calling it while a loop already runs doubles the turn
        // per step.
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        while (!stopRotate && !destroyed)
        {
            transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + RotationSpeed);

            if(GameManager.Instance.Bottom.transform.position.y > transform.position.y)
            {
                DestroyBranch();
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
