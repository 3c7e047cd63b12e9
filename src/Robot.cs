/*
 * Adapts the helper for the robot. It carries fruit to just under the RobotSucker object, plays
 * jump and walk animations with a booster on each flight and landing, holds fruit at sorting order
 * 1, and hands it to Fruit.SuckUpFruit instead of gathering it directly.
 */
using UnityEngine;
using System.Collections;

public class Robot : Helpers
{
    bool initFly;
    [SerializeField]
    Animator robAnim;
    [SerializeField]
    GameObject Booster;
    protected override IEnumerator CarryFruitToHouse(float val)
    {
        Debug.Log(GetComponent<Collider2D>().bounds.extents.y);
        Debug.Log(GameObject.Find("RobotSucker").transform.position.y);
        // The target height is the sucker's y minus half the collider's half-height, which is a
        // quarter of its full height.
        val = GameObject.Find("RobotSucker").transform.position.y - GetComponent<Collider2D>().bounds.extents.y / 2;
        return base.CarryFruitToHouse(val);
    }

    protected override void Fly(float val)
    {
        base.Fly(val);
        // Descents also call Fly, so the turbo starts once per trip until Land resets initFly.
        if(!initFly)
        {
            StartCoroutine(IntializeTurbo());
        }
    }

    protected override void Landed()
    {
        Debug.Log("Land");
        StartCoroutine(Land());
    }

    protected override void Down()
    {
        base.Down();
    }

    protected override void StartFruitPickup()
    {
        Fruit fruit = target.GetComponent<Fruit>();
        fruit.HelperPickup(transform, PickUp.transform.position, 1);
        pickup = false;
    }

    protected override void DropOffFruit(Fruit ft)
    {
        StartCoroutine(ft.SuckUpFruit());
    }

    IEnumerator Land()
    {
        Booster.SetActive(false);
        initFly = false;
        robAnim.Play("RobWalk");
        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator IntializeTurbo()
    {
        initFly = true;
        robAnim.Play("RobJump");
        yield return new WaitForSeconds(0.2f);
        Booster.SetActive(true);
    }
}
