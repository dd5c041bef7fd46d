/*
 * Shows a single instantiated tooltip under the game canvas and hides it one second later. init
 * must run before showTooltip, because it creates the tooltip object and finds its text component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 提示管理器-提示点击什么的
/// </summary>
public class OS_TooltipManager : BaseManage<OS_TooltipManager> {

    GameObject tooltipGo;
    UnityEngine.UI.Text msgText;

    public void init() {
        tooltipGo = ResourcesManage.Manage.loadAsset<GameObject>("Other", "TooltipManager");
        tooltipGo = GameObject.Instantiate(tooltipGo);
        tooltipGo.transform.SetParent(OS_SceneObject.Manage.GameCanvas, false);
        msgText = tooltipGo.transform.Find("Bg/Text").GetComponent<UnityEngine.UI.Text>();
    }

    public void showTooltip(string msg) {
        msgText.text = msg;
        tooltipGo.SetActive(true);
        // A new message restarts the 1 s hide, so an older timer cannot hide it early.
        StopCoroutine("hideTooltip");
        StartCoroutine("hideTooltip");
    }

    /// <summary>
    /// Started by name so that the StopCoroutine call by that same name can cancel it.
    /// </summary>
    private IEnumerator hideTooltip() {
        yield return new WaitForSeconds(1f);
        tooltipGo.SetActive(false);
    }
}
