/*
 * Base window component with an overridable init hook and self-removal.
 */
using UnityEngine;

public class GameWindow : MonoBehaviour {

	public virtual void init()
    {
    }

    public void destroy()
    {
        if(gameObject != null)
        Destroy(gameObject);
    }
}
