/*
 * Moves a helper that patrols the ground, picks up a fruit it touches, flies it to the helper
 * house and drops it off. Start reads scene bounds from the LevelStats on the GameManager object
 * and starts the AI coroutine. AI patrols and descends until a fruit becomes a child, then runs
 * CarryFruitToHouse. The trigger sets target and pickup, FixedUpdate performs the pickup, and Drop
 * releases the fruit and clears target and moveUp. Virtual steps let a subclass change the carry
 * height, flight, landing, pickup and drop-off.
 */
using UnityEngine;
using System.Collections;

public class Helpers : MonoBehaviour
{
    protected Transform target;
    public Transform PickUp;

    float sceneWidth;
    float sceneHeight;
    protected float moveSpeed = 0.06f;
    protected float upSpeed = 0.05f;
    protected bool moveUp;
    protected bool pickup;
    Vector2 HelperHouse;
    bool CoolDown;
    bool Left = true;
    bool initLand = true;

    void Start()
    {
        LevelStats temp = GameObject.Find("GameManager").GetComponent<LevelStats>();
        sceneWidth = temp.LeftCorner.position.x;

        // Ground level is taken as the negative of the cover's y, and the patrol runs between
        // sceneWidth and its negative.
        sceneHeight = temp.Cover.transform.position.y;

        HelperHouse = new Vector2(temp.HelperHouse.transform.position.x, temp.HelperHouse.transform.position.y);

        // Starts at the x opposite to LeftCorner, on the ground line.
        transform.position = new Vector3(-sceneWidth, -sceneHeight);
        StartCoroutine(AI());
    }

    IEnumerator AI()
    {
        while (true)
        {
            while (UnderTimeScale(true))
            {
                if (!moveUp)
                {
                    // Compares the printed forms of the two y values, so a position that formats
                    // the same as the ground counts as landed.
                    if (transform.position.y.ToString() != (-sceneHeight).ToString())
                    {
                        if (transform.position.y > -sceneHeight)
                        {
                            // Descends at 1.5 times the climb speed and snaps to the ground once
                            // it passes below it.
                            Fly(-upSpeed * 1.5f);
                        }
                        else
                        {
                            transform.position = new Vector3(transform.position.x, -sceneHeight);
                        }
                    }
                    else if (!initLand)
                    {
                        initLand = true;
                        Landed();
                    }

                    // Child 1 is taken as the carried fruit, which Fruit.HelperPickup parents to
                    // this helper. initLand is cleared so Landed runs again after the next
                    // landing.
                    if (transform.childCount > 1)
                    {
                        if (target == null)
                        {
                            target = transform.GetChild(1);
                        }
                        moveUp = true;
                        initLand = false;
                    }
                    else if (!pickup && target != null)
                    {
                        Debug.Log("Empty Target");
                        target = null;
                    }
                    Move();
                }
                else
                {
                    yield return StartCoroutine(CarryFruitToHouse(HelperHouse.y));
                }
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitWhile(() => { return UnderTimeScale(true); });
        }
    }

    /// <summary>
    /// Returns val while time runs and its negation while paused, so passing true asks whether the
    /// game runs and passing false asks whether it is paused.
    /// </summary>
    bool UnderTimeScale(bool val) { return (Time.timeScale != 0) ? val : !val; }

    protected virtual IEnumerator CarryFruitToHouse(float val)
    {
        bool checkx = false;
        bool des = false;

        while (!des)
        {
            // The helper moves sideways every frame, but the trip ends only when it is at height
            // val and within one step of the house x.
            checkx = MoveToHouse();

            if (transform.position.y < val)
            {
                Fly(upSpeed);
            }
            else if (checkx)
            {
                des = true;
            }
            yield return new WaitForEndOfFrame();
            if(UnderTimeScale(false))
            {
                yield return new WaitWhile(() => { return UnderTimeScale(false); });
            }

        }
        Down();
    }

    bool MoveToHouse()
    {
        float val = HelperHouse.x - transform.position.x;
        // Each step is moveSpeed / 1.5, which is 0.04 units. With the house at x 2.0 and the
        // helper at 1.98, the gap of 0.02 is under one step, so it reports arrival without moving.
        if (val < 0)
        {
            Left = true;
            GetComponent<SpriteRenderer>().flipX = false;
            // Moves on while more than one step away from the house.
            if (val < -moveSpeed / 1.5f)
            {
                transform.Translate(new Vector3(-moveSpeed / 1.5f, 0, 0));
                return false;
            }
            return true;
        }
        else
        {
            Left = false;
            GetComponent<SpriteRenderer>().flipX = true;
            if (val > moveSpeed / 1.5f)
            {
                transform.Translate(new Vector3(moveSpeed / 1.5f, 0, 0));
                return false;
            }
            return true;
        }
    }

    protected virtual void Move()
    {
        if (Left)
        {
            if (sceneWidth < transform.position.x)
            {
                transform.Translate(new Vector3(-moveSpeed, 0, 0));
            }
            else
            {
                Left = false;
                GetComponent<SpriteRenderer>().flipX = true;
            }
        }
        else
        {
            if (-sceneWidth > transform.position.x)
            {
                transform.Translate(new Vector3(moveSpeed, 0, 0));
            }
            else
            {
                Left = true;
                GetComponent<SpriteRenderer>().flipX = false;
            }
        }
    }

    protected virtual void Down()
    {
        StartCoroutine(Drop());
    }

    protected virtual void Fly(float val)
    {
        transform.Translate(new Vector3(0, val));
    }

    protected virtual void Landed()
    {
    }

    IEnumerator Drop()
    {
        if (transform.childCount > 1)
        {
            // While CoolDown is set, OnTriggerEnter2D ignores contacts, so the fruit just released
            // is not grabbed again for 0.2 seconds.
            CoolDown = true;
            target.parent = null;
            // Restoring only FreezeRotation frees the position that HelperPickup locked.
            target.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            Fruit temp = target.GetComponent<Fruit>();
            target = null;

            DropOffFruit(temp);

            moveUp = false;
            yield return new WaitForSeconds(0.2f);
            CoolDown = false;
        }
    }

    protected virtual void DropOffFruit(Fruit ft)
    {
        ft.GatherFruit();
    }

    void FixedUpdate()
    {
        // The pickup happens on the next physics step after the trigger requested it; if the
        // target is gone by then, the request is dropped.
        if (pickup)
        {
            if (target != null)
            {
                StartFruitPickup();
            }
            else
            {
                pickup = false;
            }
        }
    }

    protected virtual void StartFruitPickup()
    {
        Fruit fruit = target.GetComponent<Fruit>();
        fruit.HelperPickup(transform, PickUp.transform.position, 2);
        pickup = false;
    }

    public void NewTarget(Transform val)
    {
        if (target != null)
        {
            target = val;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!CoolDown)
        {
            // Ignores the ground, branches, and any contact while a target is held; only objects
            // with no parent, so not already carried, become targets.
            if (other.gameObject.name != "Ground" && other.gameObject.tag != "Branch")
            {
                if (target == null)
                {
                    if (other.transform.parent == null && !pickup)
                    {
                        target = other.transform;
                        pickup = true;
                    }
                }
            }
        }
    }
}
