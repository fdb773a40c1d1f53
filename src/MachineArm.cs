/*
 * Sets mMovePoint's Rigidbody2D moving diagonally at velocity (1, 1) once at start.
 */
using UnityEngine;
public class MachineArm : MonoBehaviour
{
    public GameObject mMovePoint;
    void Start()
    {
        mMovePoint.GetComponent<Rigidbody2D>().velocity = new Vector2(1.0f, 1.0f);
    }
    void Update()
    {
    }
}
