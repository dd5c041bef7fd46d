/*
 * Caps the frame rate at 60 and measures frames per second over fixed real-time intervals.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    public float UpdateInterval = 0.5f;

    void Awake()
    {
        UnityEngine.Application.targetFrameRate = 60;
        _lastInterval = Time.realtimeSinceStartup;
        _frames = 0;
    }

    void OnGUI()
    {

    }

    float _lastInterval;
    int _frames;
    float   _fps;
    void Update()
    {
        _frames++;

        if (Time.realtimeSinceStartup > _lastInterval + UpdateInterval)
        {
            // Real time ignores timeScale, so counting 30 frames over 0.5 seconds gives 60.
            _fps = _frames / (Time.realtimeSinceStartup - _lastInterval);
            _frames = 0;
            _lastInterval = Time.realtimeSinceStartup;
        }
    }
}
