/*
 * A skill button in the HUD. It shows the current skill's icon, hides itself when the current
 * skill is Idle, and covers itself with a shade while the skill is unavailable. On click it
 * dispatches UseTheSkill if the main snake can run. init must be called first, since it caches the
 * children, hooks the click and creates the sprite cache.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OS_Skill : MonoBehaviour
{
    GameObject shadeGo;
    Image icon;

    Dictionary<SkillType, Sprite> spriteDic;

    public void init()
    {
        shadeGo = transform.Find("Shade").gameObject;
        icon = transform.Find("Icon").GetComponent<Image>();
        transform.Find("Icon").GetComponent<Button>().onClick.AddListener(btnCallBack_Skill);
        spriteDic = new Dictionary<SkillType, Sprite>();
    }

    public void setSkillActive()
    {
        gameObject.SetActive(!BaseManage<OS_SkillManage>.Manage.currentSkill.Equals(SkillType.Idle));
        setSkillIcon();
    }

    private void setSkillIcon()
    {
        if (!BaseManage<OS_SkillManage>.Manage.currentSkill.Equals(SkillType.Idle))
        {
            Sprite skillSprite;
            if (!spriteDic.TryGetValue(BaseManage<OS_SkillManage>.Manage.currentSkill, out skillSprite))
            {
                // {0:D} formats the skill's integer value, so a value of 3 loads Skill_3. Each
                // sprite is loaded once and then served from spriteDic.
                string address = string.Format("Skill_{0:D}", ((int)BaseManage<OS_SkillManage>.Manage.currentSkill));
                skillSprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Skill", address);
                spriteDic.Add(BaseManage<OS_SkillManage>.Manage.currentSkill, skillSprite);
            }
            icon.sprite = skillSprite;
            icon.SetNativeSize();
        }
    }

    public void setSkillState(bool isAvailable)
    {
        shadeGo.SetActive(!isAvailable);
    }

    void btnCallBack_Skill()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // While the snake cannot run, a click only plays the button sound.
        if (BaseManage<OS_MainSnake>.Manage.couldBeRunning)
        {
            GA_Ctrl.Click_SkillReleaseMode("Click");
            SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.UseTheSkill);
        }
    }
}
