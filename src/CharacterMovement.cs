/*
 * Moves the player from the input axes, slowing it for slowTime seconds on touching a cat or dog,
 * and opening the menu as a loss on touching a person or as a win on touching the backpack. While
 * it moves unslowed, it makes MoveAnim flip its tilt every 0.1 seconds instead of every 0.6.
 */
using System.Collections;
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    bool slowed;
    public float maxSp = 200;// max speed
    float sp; //real speed
    public float slowTime = 3; // seconds slowed
    public GameObject menu;
    Rigidbody2D rg;

    // Start is called before the first frame update
    void Start()
    {
        sp = maxSp;
        rg = GetComponent<Rigidbody2D>();
        slowed = false;
    }

    // Update is called once per frame
    public void Update()
    {
        if ((Input.GetButton("Horizontal") || Input.GetButton("Vertical")) && slowed==false)
        {
            GetComponent<MoveAnim>().sp = 0.1f;
        }
        else
        {
            GetComponent<MoveAnim>().sp = 0.6f;
        }
    }

    private void FixedUpdate()
    {
        // Axes run from -1 to 1, so full input at maxSp 200 with a 0.02 second physics step gives
        // 4 units per second.
        rg.velocity = new Vector3(Input.GetAxis("Horizontal") * sp * Time.deltaTime, Input.GetAxis("Vertical") * sp * Time.deltaTime);
        
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if ((col.gameObject.tag == "Cat" || col.gameObject.tag == "Dog") && slowed==false)
        {
            StartCoroutine("Slow");
        }

        if (col.gameObject.tag == "Person")
        {
            menu.SetActive(true);
            menu.GetComponent<Menu>().LoseGame();
        }
        if (col.gameObject.tag == "Backpack")
        {
            menu.SetActive(true);
            menu.GetComponent<Menu>().WinGame();
        }
    }

    IEnumerator Slow()
    {
        slowed = true;
        // Speed drops to 40 percent, which is 80 for the default maxSp of 200.
        sp = maxSp * 0.4f;
        yield return new WaitForSeconds(slowTime);
        sp = maxSp;
        slowed = false;
    }

}
