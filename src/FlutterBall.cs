/*
 * Makes a UI element drift around where it started. initBall records the starting anchored
 * position and picks a random unit direction; it must run before the first Update, because Update
 * reads the RectTransform it caches. Each frame the element moves 10 units per second, and once it
 * is more than 20 units from the start it turns back toward that point, with up to 80 degrees of
 * random deviation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlutterBall : MonoBehaviour {

    private RectTransform rectTm;
    private Vector2 initialPoint;
    private float maxDistance = 10*2;
    private Vector2 direction;

    public void initBall()
    {
        rectTm = transform as RectTransform;
        initialPoint = rectTm.anchoredPosition;
        direction = Random.insideUnitCircle.normalized;
    }

    private void setDirection() {
        Vector3 toStart = (initialPoint - rectTm.anchoredPosition).normalized;
        // The integer overload of Random.Range returns -80 to 79, so the element wobbles rather
        // than heading straight home.
        float angle = Random.Range(-80, 80);
        direction = Quaternion.Euler(0,0,angle) * toStart;
    }

    void Update()
    {
        // This check runs every frame, so while the element stays beyond 20 units a new direction
        // is drawn on each frame until it comes back inside.
        if (Vector3.Distance(initialPoint, rectTm.anchoredPosition) > maxDistance) {
            setDirection();
        }

        Vector2 targetPoint = rectTm.anchoredPosition;
        targetPoint += direction * Time.deltaTime*10;
        rectTm.anchoredPosition = targetPoint;
    }

    

}
