/*
 * Runs the in-battle HUD under battleTm: the score, best score, guide, energy bar, slide-up hint
 * and skill panel. Each widget is loaded from a prefab and parented by its lazy property the first
 * time it is read, so init must set battleTm before any widget is used. Events drive it: EnterRoom
 * shows and refreshes the HUD, EnterHall hides it, PlayerScoreChange updates the score labels, and
 * OnChangeEnergy updates the bar and the full state. The isFull and cutRecord setters act only
 * when the value actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_BattleManager {
    private Transform battleTm;
    private Text _scoreText;
    /// <summary>
    /// Built on first read, as are the other lazy widgets below. Each is created once per instance
    /// and parented under battleTm.
    /// </summary>
    private Text scoreText
    {
        get
        {
            if (_scoreText == null)
            {
                GameObject go = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "Battle_Score");
                go = Object.Instantiate(go);
                go.transform.SetParent(battleTm, false);
                _scoreText = go.GetComponent<Text>();
            }
            return _scoreText;
        }
    }

    private Text _maxScore;
    private Text maxScore
    {
        get
        {
            if (_maxScore == null)
            {
                GameObject go = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "Battle_MaxScore");
                go = Object.Instantiate(go);
                go.transform.SetParent(battleTm, false);
                _maxScore = go.GetComponent<Text>();
            }
            return _maxScore;
        }
    }

    /// <summary>
    /// Cleared the first time the hint is shown; nothing here sets it back, so the hint appears at
    /// most once per instance.
    /// </summary>
    private bool showSlideUp = true;
    private OS_Guide _guide;
    private OS_Guide guide
    {
        get
        {
            if (_guide == null)
            {
                GameObject go = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "Guide");
                go = Object.Instantiate(go);
                go.transform.SetParent(battleTm, false);
                _guide = go.AddComponent<OS_Guide>();
                _guide.init();
            }
            return _guide;
        }
    }

    private OS_EnergyBar _energyBar;
    private OS_EnergyBar energyBar
    {
        get
        {
            if (_energyBar == null)
            {
                GameObject go = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "EnergyBar");
                go = Object.Instantiate(go);
                go.transform.SetParent(battleTm, false);
                _energyBar = go.AddComponent<OS_EnergyBar>();                
            }
            return _energyBar;
        }
    }

    private GameObject _slideUpGo;
    private GameObject slideUpGo
    {
        get
        {
            if (_slideUpGo == null)
            {
                _slideUpGo = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "SlideUp");
                _slideUpGo = Object.Instantiate(_slideUpGo);
                _slideUpGo.transform.SetParent(battleTm, false);
            }
            return _slideUpGo;
        }
    }

    private OS_Skill _skill;
    private OS_Skill skill
    {
        get
        {
            if (_skill == null)
            {
                GameObject go = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Skill", "Skill");
                go = Object.Instantiate(go);
                go.transform.SetParent(battleTm, false);
                _skill = go.AddComponent<OS_Skill>();
                _skill.init();
            }
            return _skill;
        }
    }

    /// <summary>
    /// The hint is hidden on every change and shown only on the first switch to full while a skill
    /// other than Idle is equipped. The energy bar and skill panel then follow the new state.
    /// </summary>
    private bool _isFull;
    private bool isFull {
        get {
            return _isFull;
        }
        set
        {
            if (_isFull != value)
            {
                _isFull = value;

                slideUpGo.SetActive(false);
                if (_isFull && showSlideUp && !BaseManage<OS_SkillManage>.Manage.currentSkill.Equals(SkillType.Idle))
                {
                    slideUpGo.SetActive(true);
                    showSlideUp = false;
                }

                energyBar.setEnergyState(_isFull);
                skill.setSkillState(_isFull);
            }
        }
    }
    private bool _cutRecord;
    /// <summary>
    /// Becomes true once the score beats the stored best; the score text is then hidden because the
    /// best-score label shows the live score instead.
    /// </summary>
    private bool cutRecord
    {
        get
        {
            return _cutRecord;
        }
        set
        {
            if (_cutRecord != value)
            {
                _cutRecord = value;
                scoreText.gameObject.SetActive(!_cutRecord);
            }
        }
    }

    public void init(Transform _battleTm) {
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.EnterRoom, onEnterBattle);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.EnterHall, onExitBattle);
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.PlayerScoreChange, onPlayerScoreChange);
        SingleClass<EventDispatcher>.Manage.AddListener<int, int>(EventKey.OnChangeEnergy, updateEnergyBar);
        battleTm = _battleTm;
    }

    private void onEnterBattle(int index) {
        battleTm.gameObject.SetActive(true);
        if (SingletonManage<OS_GameManager>.Interface.showGuide)
        {
            guide.show();
        }

        // The energy bar is shown only when a skill other than Idle is equipped.
        skill.setSkillActive();
        energyBar.gameObject.SetActive(!BaseManage<OS_SkillManage>.Manage.currentSkill.Equals(SkillType.Idle));

        // Restores the score text for a new run if the previous run beat the record.
        cutRecord = false;
        maxScore.text = "历史最高: " + SingleClass<OS_User>.Manage.topScore;
    }

    private void onExitBattle() {
        battleTm.gameObject.SetActive(false);
    }

    private void onPlayerScoreChange(int score)
    {
        // Example: with a stored best of 120, a score of 121 goes to the best-score label and
        // hides the score text; a score of 100 only updates the score text.
        if (score > SingleClass<OS_User>.Manage.topScore)
        {
            cutRecord = true;
            maxScore.text = "历史最高: " + score;
        }
        else
        {
            scoreText.text = score.ToString();
        }
    }

    private void updateEnergyBar(int energy, int maxEnergy)
    {
        // Only exact equality counts as full.
        isFull = energy.Equals(maxEnergy);
        energyBar.updateEnergyBar(energy, maxEnergy);
    }
}
