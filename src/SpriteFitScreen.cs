/*
 * Stretches this sprite once at start to fill the main camera's view.
 */
using UnityEngine;

public class SpriteFitScreen : MonoBehaviour
{

    void Start()
    {
        Resize();
    }

    void Update()
    {

    }

    void Resize()
    {
        SpriteRenderer spRend = GetComponent<SpriteRenderer>();
        float camHeight = Camera.main.orthographicSize * 2;
        // With orthographic size 5 the height is 10, and on a 1920 by 1080 screen the width is
        // about 17.78. A 2 by 1 sprite then scales to about 8.89 by 10, so the aspect is not kept.
        float camWidth = camHeight / Screen.height * Screen.width;
        transform.localScale = new Vector3(camWidth / spRend.sprite.bounds.size.x, camHeight / spRend.sprite.bounds.size.y, 1);
    }

}
