/*
 * Gives balls tagged MyBall the zone's gravity scale while they are inside its trigger, and sets
 * their scale to 0.01 when they leave rather than restoring the earlier value.
 */
using UnityEngine;

public class GravityZone : MonoBehaviour {

    [SerializeField]
    private float mGravityScale = 1f;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "MyBall")
        {
            SetGravity(collision.gameObject, mGravityScale);
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "MyBall")
        {
            SetGravity(collision.gameObject, 0.01f);
        }
    }

    private void SetGravity(GameObject pBall, float pGravity)
    {
        pBall.GetComponent<Rigidbody2D>().gravityScale = pGravity;
    }
}
