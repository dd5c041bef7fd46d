/*
 * Tracks energy for the skill of the equipped skin and runs that skill for a fixed time. init
 * reads the current skill from the equipped skin and subscribes to three events: energy gains, use
 * requests and skin switches. A use request succeeds only at full energy. It zeroes the energy,
 * then runs onUseTheSkill, which holds inUse true for durationTime seconds. Every change to energy
 * or inUse is broadcast through EventDispatcher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_SkillManage : BaseManage<OS_SkillManage> {

    int maxEnergy = 100;
    int _energy;
    int energy
    {
        get
        {
            return _energy;
        }
        set
        {
            _energy = value;
            // Stores the value clamped to 0..maxEnergy, so 90 + 25 stores 100. Listeners always
            // receive the clamped value together with the maximum.
            _energy = Mathf.Clamp(energy, 0, maxEnergy);
            SingleClass<EventDispatcher>.Manage.Dispatch<int, int>(EventKey.OnChangeEnergy, _energy, maxEnergy);

        }
    }
    public SkillType currentSkill = SkillType.Idle;
    bool _inUse = false;
    public bool inUse {
        get
        {
            return _inUse;
        }
        set
        {
            // The state event fires only on a real change, so repeated resets send nothing.
            if (_inUse != value)
            {
                _inUse = value;
                SingleClass<EventDispatcher>.Manage.Dispatch<SkillType, int, bool>(EventKey.UpdateSkillState, currentSkill, 1, _inUse);
            }
            if (!_inUse)
            {
                // Setting false stops the running onUseTheSkill coroutine, so reset() also ends an
                // active skill early.
                StopCoroutine("onUseTheSkill");
            }
        }
    }

    int durationTime
    {
        get
        {
            // Idle and any type not listed last 0 seconds.
            int time = 0;
            switch (currentSkill) {
                case SkillType.Spurt:
                    time = 1;
                    break;
                case SkillType.FoodInflation:
                    time = 10;
                    break;
                case SkillType.MeatBombChariot:
                    time = 5;
                    break;
            }
            return time;
        }
    }
    public void init() {
        onChangeTheSkill(SingleClass<OS_User>.Manage.equipSkin);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.UseTheSkill, useTheSkill);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.UpDateEnergy, updateEnergy);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.SwitchTheSkin, onChangeTheSkill);
    }
    public void reset() {
        energy = 0;
        inUse = false;
    }
    void updateEnergy(int addEnergy) {
        // Energy is not gained while a skill runs or when no skill is equipped.
        if (!inUse && !currentSkill.Equals(SkillType.Idle))
        {
            energy += addEnergy;
        }
    }
    /// <summary>
    /// 切换技能[技能类型]
    /// </summary>
    /// <param name="skinId">皮肤表信息ID</param>
    void onChangeTheSkill(int skinId) {
        var skinData = DataManage.Manage.getTable<SkinData>().getData(skinId);
        currentSkill = SingleClass<ZenroRix.EnumExtend>.Manage.GetEnumMember<SkillType>(skinData.skill);
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    void useTheSkill() {
        // A skill needs full energy and an equipped skill, and the snake must not have fallen into
        // the abyss.
        if (energy.Equals(maxEnergy) && currentSkill != SkillType.Idle && !BaseManage<OS_MainSnake>.Manage.snake.isFallIntoTheAbyss)
        {
            if (currentSkill.Equals(SkillType.Spurt))
            {
                //判断是否已经处于喷射状态
                if (BaseManage<OS_MainSnake>.Manage.snake.snakeState.Equals(SnakeState.Spurt))
                {
                    return;
                }
            }
            // Clears energy before starting. Because updateEnergy ignores gains while inUse is
            // true, charging starts again only after the skill ends.
            reset();
            StartCoroutine("onUseTheSkill");
        }
    }

    public IEnumerator onUseTheSkill() {
        inUse = true;
        yield return new WaitForSeconds(durationTime);
        inUse = false;
    }
}
