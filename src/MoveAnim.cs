using System.Collections;
using UnityEngine;

public class MoveAnim : MonoBehaviour
{
    public float degrees = 12f;
    public float sp = 1;
    public bool left;

    // Start is called before the first frame update
    void Start()
    {
        left = false;
        StartCoroutine("Change");
    }

    // Update is called once per frame
    void Update()
    {

        if (left)
        {
            // Angles are set outright rather than rotated, so the sprite snaps between plus and
            // minus degrees.
            transform.eulerAngles = Vector3.forward * -degrees;
        }
        else
        {
            transform.eulerAngles = Vector3.forward * degrees;
        }

    }

    /// <summary>
    /// Restarts itself after each wait, so a changed sp takes effect from the next swing.
    /// </summary>
    IEnumerator Change()
    {
        yield return new WaitForSeconds(sp);
        left = !left;
        StartCoroutine("Change");
    }
}
