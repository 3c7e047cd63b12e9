/*
 * Controls one falling fruit from spawn to removal. Start gives it a gravity-driven Rigidbody2D
 * and starts a spin loop. That loop counts a drop and splashes the fruit once it falls below the
 * game manager's Bottom. On net levels a second loop gathers the fruit below the Fall height while
 * the net is in use. Clicks, helper drop-offs and the net lead to GatherFruit, which scores a
 * point and may award a coin. Both removal paths go through StartDestroyProcess, whose destroyed
 * flag ends the loops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fruit : MonoBehaviour
{
    public float Speed = 0.25f;
    public FruitType TypeOfFruit;
    public GameObject SplashEffect;
    public GameObject PickUpEffect;
    public GameObject Plus1;
    public SpriteRenderer FruitRender;
    public float RotationSpeed = 5f;
    public float Fall;

    bool pickedUp = false;
    Rigidbody2D body;
    bool destroyed = false;
    /// <summary>
    /// Counts calls to Test, which logs the running total.
    /// </summary>
    int tested = 0;
    bool stopRotate = false;

    void Start()
    {
        body = gameObject.AddComponent<Rigidbody2D>();
        body.gravityScale = Speed;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        StartRotate();
        if (LevelStats.Net)
        {
            StartCoroutine(Net());
        }
    }

    void OnMouseDown()
    {
        GatherFruit();
    }

    public void HelperPickup(Transform parent, Vector3 pickUpPos, int layer)
    {
        // Marks the fruit as carried so the Net loop stops, then locks its position so it moves
        // only with the helper it is parented to.
        pickedUp = true;
        TurnOffCollider();
        StopRotate();
        FruitRender.sortingOrder = layer;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
        transform.parent = parent;
        transform.position = pickUpPos;
    }

    public void TurnOffCollider()
    {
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

    public void DestroyFruit()
    {
        TurnOffCollider();
        Destroy(FruitRender);
        StartCoroutine(StartDestroyProcess(SplashEffect));
    }

    public IEnumerator SuckUpFruit()
    {
        float count = 0;

        transform.eulerAngles = new Vector3(0, 0, 0);

        // Rises 0.1 units per frame until count reaches 2, about 20 frames and 2 units in all.
        while (count < 2)
        {
            count += 0.1f;
            transform.Translate(0f, 0.1f, 0f);
            yield return new WaitForEndOfFrame();
        }

        Image g = LevelStats.Instance.HelperHouse.GetComponent<Image>();
        // Shows the robot house's lit sprite for 0.2 seconds around the gather, then sets the
        // second house image.
        g.sprite = LevelStats.Instance.RobotHouseOn;

        GatherFruit();
        yield return new WaitForSeconds(0.2f);
        g.sprite = LevelStats.Instance.HelperHouseImages[1];
    }

    public void GatherFruit()
    {
        GameManager.Instance.UpdateScore(1);
        TurnOffCollider();
        Destroy(FruitRender);
        Destroy(body);
        StartCoroutine(StartDestroyProcess(PickUpEffect, true));

    }

    public void StopRotate()
    {
        stopRotate = true;
    }

    public void StartRotate()
    {
        stopRotate = false;
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        while(!stopRotate && !destroyed)
        {
            transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + RotationSpeed);

            if (GameManager.Instance.Bottom.transform.position.y > transform.position.y)
            {
                GameManager.Instance.UpdateDrop(1);
                DestroyFruit();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Net()
    {
        while(!destroyed && !pickedUp)
        {
            // Checked before TimeUP, so a fruit already below Fall is gathered rather than
            // splashed.
            if(GameManager.Instance.NetInUse && transform.localPosition.y < Fall)
            {
                GatherFruit();
                Test();
            }
            else if(GameManager.Instance.TimeUP)
            {
                // No drop is counted here, unlike the fall past Bottom in Rotate.
                DestroyFruit();
            }
            yield return new WaitForFixedUpdate();
        }
    }

    public void Test()
    {
        tested++;
        Debug.Log(tested);
    }

    IEnumerator StartDestroyProcess(GameObject effect, bool gather = false)
    {
        destroyed = true;
        // The effect is placed 2 units toward negative z from the fruit.
        GameObject e = Instantiate(effect, transform.position + (Vector3.forward * -2), Quaternion.identity);

        if (gather)
        {
            // Reseeds the global generator from seconds since startup and this fruit's id, so
            // gathers within the same second each get their own seed.
            Random.seed = (int)Time.realtimeSinceStartup + GetInstanceID();
            // Range returns 0 to 99, so values 0 to 14 give a 15 percent chance of a coin.
            int rand = Random.Range(0, 100);
            if(rand < 15)
            {
                StartCoroutine(GetCoin());
            }
        }

        yield return new WaitForSeconds(1f);
        Destroy(e);
       
        // GetCoin runs on this object, so it has to finish within these 2 seconds in all, or the
        // object's removal ends it before the coin is saved.
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
        StopAllCoroutines();
    }

    IEnumerator GetCoin()
    {
        GameObject obj = Instantiate(Plus1, transform.position, Quaternion.identity);

        int j = 0;
        while (j < 20)
        {
            // Moves the label up 0.05 units each frame, 1 unit over the 20 frames, and saves the
            // coin only after the rise.
            obj.transform.Translate(new Vector3(0, 0.05f, 0));
            yield return new WaitForEndOfFrame();
            j += 1;
        }
        Destroy(obj);
        Database.SaveCoins(1);
        GameManager.Instance.UpdateCoin();
    }
}
