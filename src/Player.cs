/*
 * Moves an object at one unit per second along a random horizontal direction and bounces it off
 * trigger colliders tagged "Map" named Top, Bottom, Left or Right. Top and Bottom hits flip the z
 * part of the direction, Left and Right hits flip the x part, and the y rotation is mirrored to
 * match.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    private Vector3 motorDirection;

    // Use this for initialization
    void Start () {
        // Each part is drawn from -1 to 1 and the vector is then normalized, so the speed does not
        // depend on how long the random vector is.
        motorDirection = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
        motorDirection = motorDirection.normalized;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Map"))
        {
            float degrees;
            switch (collider.transform.name)
            {
                case "Top":
                    // A y angle of 30 becomes 150, which mirrors the heading across the x axis to
                    // match the flipped z.
                    degrees = 180.0f - transform.localEulerAngles.y;
                    motorDirection.z = -motorDirection.z;
                    break;
                case "Bottom":
                    degrees = 180.0f - transform.localEulerAngles.y;
                    motorDirection.z = -motorDirection.z;
                    break;
                case "Left":
                    // A y angle of 30 becomes 330, which mirrors the heading across the z axis to
                    // match the flipped x.
                    degrees = 360.0f - transform.localEulerAngles.y;
                    motorDirection.x = -motorDirection.x;
                    break;
                case "Right":
                    degrees = 360.0f - transform.localEulerAngles.y;
                    motorDirection.x = -motorDirection.x;
                    break;
                default:
                    // Any other collider name with the Map tag resets the rotation to 0 and leaves
                    // the direction unchanged.
                    degrees = 0;
                    break;     
            }

            motorDirection = motorDirection.normalized;
            transform.localEulerAngles = new Vector3(0, degrees, 0);
                

        }

    }

    // Update is called once per frame
    void Update () {

        // The direction has length 1, so the object moves one unit per second in its parent's
        // space.
        transform.localPosition += motorDirection * Time.deltaTime;

	}
}
