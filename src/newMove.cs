/*
 * Moves a CharacterController each frame from the movement axes, turned to the camera's yaw, with
 * jumping and gravity.
 */
using UnityEngine;
public class newMove : MonoBehaviour
{
    [SerializeField] private float WalkSpeed = 5f;
    [SerializeField] private float RunSpeed = 8f;
    [SerializeField] private float jumpForce = 5f;
    [SerializeField] private float graviti = -9.81f;

    private CharacterController controller;
    private Camera Camera;
    private Vector3 velosity;
    private Vector2 rotation;
    private Vector2 direction;

    private void Start()
    {
        controller = GetComponent<CharacterController>();
        Camera = GetComponentInChildren<Camera>();
    }

    private void Update()
    {
        direction = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")); // Передвижение на основе кнопок перемещения
        direction *= Input.GetKey(KeyCode.LeftShift) ? RunSpeed : WalkSpeed;
        // Only the yaw is used, so looking up or down never tilts movement off the ground plane.
        Vector3 move = Quaternion.Euler(0, Camera.transform.eulerAngles.y, 0) 
            * new Vector3(direction.x, 0, direction.y);

        // On the ground, a small downward speed of -0.1 keeps the controller pressed to the floor,
        // and Space sets the upward speed to jumpForce.
        if (controller.isGrounded)
            velosity.y = Input.GetKeyDown(KeyCode.Space) ? jumpForce : -0.1f;
        else
            velosity.y += graviti * Time.deltaTime; // Прыжок / гравитация

        // Horizontal velocity is replaced every frame, so no sideways momentum carries over, even
        // in the air.
        velosity = new Vector3(move.x, velosity.y, move.z);

        controller.Move(velosity * Time.deltaTime);
    }
}
