/*
 * Mouse look: horizontal movement turns the parent, and vertical movement pitches this object.
 */
using UnityEngine;
public class Rotate : MonoBehaviour
{
    public float sensitivity = 2f; // Чуствительность обзора
    public float maxYAngle = 80f; // Ограничения обзора по оси Y
    private float rotationX = 0f;

    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X"); 
        float mouseY = Input.GetAxis("Mouse Y");

        transform.parent.Rotate(Vector3.up * mouseX * sensitivity);

        // Subtracting makes an upward mouse move look up, and the clamp keeps pitch within
        // ±maxYAngle, for example ±80 degrees.
        rotationX -= mouseY * sensitivity;
        rotationX = Mathf.Clamp(rotationX, -maxYAngle, maxYAngle);

        transform.localRotation = Quaternion.Euler(rotationX, 0f, 0f);
    }
}
