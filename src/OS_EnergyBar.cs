/*
 * Fills an energy bar image and slides a marker along it in proportion to energy over maxEnergy.
 * It shows a full overlay while the bar is full and replays a dissipate effect when it stops being
 * full. Child objects are found by path on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_EnergyBar : MonoBehaviour {
    private Image _energyFill;
    private Image energyFill
    {
        get
        {
            if (_energyFill == null)
            {
                _energyFill = transform.Find("Background/Fill").GetComponent<Image>();
            }
            return _energyFill;
        }
    }

    private GameObject _fullGo;
    private GameObject fullGo
    {
        get
        {
            if (_fullGo == null)
            {
                _fullGo = transform.Find("Full").gameObject;
            }
            return _fullGo;
        }
    }

    private RectTransform _underRtm;
    /// <summary>
    /// Filled only when underRtm is first read, from the width of its parent.
    /// </summary>
    private float maxWidth;
    private RectTransform underRtm
    {
        get
        {
            if (_underRtm == null)
            {
                _underRtm = transform.Find("Background/Under") as RectTransform;
                maxWidth = (_underRtm.parent as RectTransform).sizeDelta.x;
            }
            return _underRtm;
        }
    }

    private GameObject _dissipate;
    private GameObject dissipate
    {
        get
        {
            if (_dissipate == null)
            {
                _dissipate = transform.Find("Dissipate").gameObject;
            }
            return _dissipate;
        }
    }

    public void updateEnergyBar(int energy, int maxEnergy)
    {
        // Example: energy 30 of 40 gives 0.75; values outside the range are clamped to 0 or 1.
        float value = Mathf.Clamp01(energy * 1f / maxEnergy);
        energyFill.fillAmount = value;
        // underRtm is evaluated before the new position, so maxWidth is already set when it is
        // first needed.
        underRtm.anchoredPosition = new Vector2(maxWidth * value, 0.5f);
    }

    public void setEnergyState(bool isFull)
    {
        fullGo.SetActive(isFull);
        if (!isFull)
        {
            // Turning the object off and then on reactivates it, even if it was already active.
            dissipate.SetActive(false);
            dissipate.SetActive(true);
        }
    }
}
