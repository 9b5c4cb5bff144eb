/*
 * Halves the sprite's opacity at start when the alpha flag is set, keeping its colour.
 */
using UnityEngine;

public class AlphaWall : MonoBehaviour
{
    public bool alpha;
    public Color alp;

    void Start()
    {
        if (alpha)
        {
            alp = GetComponent<SpriteRenderer>().color;
            alp.a = 0.5f;
            GetComponent<SpriteRenderer>().color = alp;

        }
    }

}
