/*
 * A guide overlay that hides itself and clears the game manager's showGuide flag when clicked;
 * init must run first to hook up the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_Guide : MonoBehaviour
{
    public void init()
    {
        transform.GetComponent<Button>().onClick.AddListener(close);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    void close()
    {
        SingletonManage<OS_GameManager>.Interface.showGuide = false;
        gameObject.SetActive(false);
    }
}
