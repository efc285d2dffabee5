/*
 * Rotates two pivots about their y axis from the keyboard: S and W turn the right pivot, and the
 * arrow keys turn the left one. Each pivot is held to about 65 degrees either side of 0. At Start
 * the first child of each pivot is moved out along local x by its distance, which sets the radius
 * of its swing.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private Transform leftPlatformRadius;
    [SerializeField] private Transform rightPlatformRadius;

    public float moveSpeed = 5f;
    [SerializeField] private float leftPlatformDistance;
    [SerializeField] private float rightPlatformDistance;



    private void Start()
    {
        PlatformRadius();
    }

    private void Update()
    {
        RightPlatformMovement();
        LeftPlatformMovement();
    }

    private void RightPlatformMovement()
    {
        float rightRotation = rightPlatformRadius.rotation.eulerAngles.y;

        // DeltaAngle maps the 0 to 360 euler value into -180 to 180, so 300 becomes -60 and both
        // limits can be compared directly.
        float corectedAngle = Mathf.DeltaAngle(0, rightRotation);

        if (Input.GetKey(KeyCode.S) && corectedAngle > -65)
        {
            // The limit is checked before rotating, so the angle can pass 65 by up to one frame's
            // step of moveSpeed times deltaTime degrees.
            rightPlatformRadius.Rotate(Vector3.down * moveSpeed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.W) && corectedAngle < 65)
        {
            rightPlatformRadius.Rotate(Vector3.up * moveSpeed * Time.deltaTime);
        }
    }

    private void LeftPlatformMovement()
    {
        float leftRotation = leftPlatformRadius.rotation.eulerAngles.y;

        float corectedAngle = Mathf.DeltaAngle(0, leftRotation);

        if (Input.GetKey(KeyCode.DownArrow) && corectedAngle < 65)
        {
            leftPlatformRadius.Rotate(Vector3.up * moveSpeed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.UpArrow) && corectedAngle > -65)
        {
            leftPlatformRadius.Rotate(Vector3.down * moveSpeed * Time.deltaTime);
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            EventManager.GameEvents.OnPlatformSizeChange?.Invoke(0.2f,1f);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            EventManager.GameEvents.OnPlatformSizeChange?.Invoke(0.2f, 1f);
        }

    }

    private void PlatformRadius()
    {
        rightPlatformRadius.GetChild(0).localPosition = new Vector3(rightPlatformDistance, 0, 0);
        leftPlatformRadius.GetChild(0).localPosition = new Vector3(leftPlatformDistance, 0, 0);
    }
}
