/*
 * A food piece on the map. It shows its hit points as text and swaps between a normal and a
 * doubled model while the food inflation skill is on. A magnet event can pull it toward a
 * position. When a snake touches it, it hands its hit points to that snake and removes itself from
 * the map. onInit draws the hit points and applies the skill manager's current state, and after
 * that the skill event listener keeps the doubled state in step.
 */
using UnityEngine;

public class OS_Food : OS_MapObj
{
    GameObject _normalcyGo;
    GameObject normalcyGo
    {
        get
        {
            if (_normalcyGo == null) {
                // Looked up once and cached in the backing field; the same pattern serves doubleGo
                // and hpText.
                _normalcyGo = transform.Find("Normalcy").gameObject;
            }
            return _normalcyGo;
        }
    }

    GameObject _doubleGo;
    GameObject doubleGo
    {
        get
        {
            if (_doubleGo == null) {
                _doubleGo = transform.Find("Double").gameObject;
            }
            return _doubleGo;
        }
    }

    TextMesh _hpText;
    TextMesh hpText
    {
        get
        {
            if (_hpText == null) {
                _hpText = transform.Find("Life").GetComponent<TextMesh>();
            }
            return _hpText;
        }
    }

    int _hp = 0;
    int initialHp;
    public override int hp
    {
        get
        {
            return _hp;
        }
        protected set
        {
            _hp = value;
            // Every write also updates the Life text, so the shown number and the value stay in
            // step.
            hpText.text = _hp.ToString();
        }
    }

    bool _isDouble = false;
    bool isDouble {
        get
        {
            return _isDouble;
        }
        set
        {
            // The models are toggled only when the state changes, but hp is reset on every set.
            // For example, initialHp 7 gives 14 while doubled and 7 otherwise, replacing whatever
            // hp held before.
            if (_isDouble != value) {
                _isDouble = value;
                normalcyGo.SetActive(!isDouble);
                doubleGo.SetActive(isDouble);
            }
            hp = _isDouble ? initialHp * 2 : initialHp;
        }
    }

    private void Start()
    {
        SingleClass<EventDispatcher>.Manage.AddListener<Vector3>(EventKey.BUFF_Magnet,onTheAdsorption);
        SingleClass<EventDispatcher>.Manage.AddListener<SkillType,int, bool>(EventKey.UpdateSkillState,updateSkillState);
    }

    protected override void onInit(OS_MapItemData parameter)
    {
        // itemHp draws a fresh random value on each read, so it is read once and kept here.
        initialHp = parameter.itemHp;
        hp = initialHp;
        // score is based on the undoubled hp. For example, initialScore 10 and hp 7 give 17.
        score = initialScore + initialHp;
        // Applies the current skill state now, so a piece spawned while inflation is already
        // active starts doubled; skillTime is ignored by updateSkillState, so 0 is passed.
        updateSkillState(BaseManage<OS_SkillManage>.Manage.currentSkill, 0, BaseManage<OS_SkillManage>.Manage.inUse);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("SnakeNode"))
        {
            OS_Snake snake = collider.GetComponentInParent<OS_Snake>();
            if (snake != null)
            {
                // The snake receives the current hp, which includes any doubling.
                snake.collisionOfTheFood(hp);
                removeFromTheMap();
            }
        }
    }

    bool isFollow = false;
    void onTheAdsorption(Vector3 targetPos)
    {
        // Only one pull per piece: isFollow blocks a second coroutine until recycle clears
        // it on return to the pool. The catch box is ±2 on x and ±1 on z.
        if (gameObject.activeSelf&&isFollow==false&&Mathf.Abs(transform.position.x - targetPos.x)<=2f&& Mathf.Abs(transform.position.z - targetPos.z) <= 1f) {
            isFollow = true;
            // Matching y to the piece's own height keeps the pull in the horizontal plane.
            targetPos.y = transform.position.y;
            StartCoroutine(adsorptionIng(targetPos));
        }
    }

    System.Collections.IEnumerator adsorptionIng(Vector3 targetPos)
    {
        float dur = 0f;
        float time = 0.1f;
        Vector3 startPos = transform.position;
        // Pulls over 0.1 s. dur can overshoot on the last step, but Vector3.Lerp clamps t at 1, so
        // the piece ends on the target.
        while (dur<=time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, targetPos, dur / time);
            yield return new WaitForEndOfFrame();
        }
    }

    private void updateSkillState(SkillType skillType, int skillTime, bool isState)
    {
        // Other skill types are ignored, so only food inflation changes isDouble.
        if (skillType.Equals(SkillType.FoodInflation))
        {
            isDouble = isState;
        }
    }

    public override void recycle()
    {
        isFollow = false;
        OS_FoodPool.Manager.doObjectDie(this);
    }
}
