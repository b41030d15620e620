/*
 * Character is the base for every fighter. Awake finds the HP bar, texts and marks at fixed child
 * positions and copies stats and skill text from CharacterData. LostHP, HealHP and the buff
 * methods change stats and add lines to a per-character log. Skill and SkillAOE dispatch on
 * skillIndex to virtual skill methods, and subclasses override the empty passive hooks; LostHP
 * itself calls the damage, death and kill hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;
using TMPro;

public class Character : MonoBehaviour
{
    [Header("Required")]
    public CharacterData data;
    [Header("Ignored")]
    Image hpBar;
    Transform hpbg;
    TextMeshProUGUI logText, hpText;
    GameObject targetMark, turnMark;
    protected Animator anim;
    BoxCollider2D boxCollider;
    public string[] skillNames, skillInfo;
    /// <summary>
    /// master1 to master3 are percentage points added to each skill's base hit chance; team
    /// separates the sides, and id tells characters on the same team apart.
    /// </summary>
    public int atk, hp, def, master1, master2, master3, team, id;
    public bool isDeath;
    public int stunLeft;
    public int silentSkill;
    /// <summary>
    /// Holds one countdown per skill at index skill-1; Silent raises it and ResetSilent lowers it.
    /// </summary>
    public int[] skillLeft;
    public int skillIndex = 1;


    public virtual void Awake()
    {
        anim = GetComponent<Animator>();
        // Layout precondition: child 2 holds a panel whose children 0 to 4 are, in order, the bar
        // image, HP text, log text, target mark and turn mark; any other order breaks these
        // lookups.
        hpbg = transform.GetChild(2).GetChild(0);
        hpBar = hpbg.GetChild(0).GetComponent<Image>();
        hpText = hpbg.GetChild(1).GetComponent<TextMeshProUGUI>();
        logText = hpbg.GetChild(2).GetComponent<TextMeshProUGUI>();
        targetMark = hpbg.GetChild(3).gameObject;
        turnMark = hpbg.GetChild(4).gameObject;
        boxCollider = GetComponent<BoxCollider2D>();


        hp = data.maxHP;
        master1 = 0;
        master2 = 0;
        master3 = 0;
        atk = data.oriAtk;
        def = 0;
        skillLeft = new int[3];
        // Copying the arrays means that rewrites of skillInfo in Master overrides change only this
        // instance, not the shared asset.
        skillNames = new string[data.skillNames.Length];
        skillInfo = new string[data.skillInfo.Length];

        for(int i=0;i< data.skillNames.Length;i++)
        {
            skillNames[i] = data.skillNames[i];
        }
        for(int i=0;i< data.skillInfo.Length;i++)
        {
            skillInfo[i] = data.skillInfo[i];
        }

        // Places the panel from the world position: a character at (2, -1) puts it at (214, 100,
        // 0).
        hpbg.localPosition = new Vector3(transform.position.x*107,200+transform.position.y*100,0);
        SetTurn(false);
        SetTarget(false);
        SetHP();

    }

    public void SetHP()
    {
        hpText.text = hp.ToString() + "/" + data.maxHP;
        // The float cast avoids integer division: 250 of 1000 gives 0.25 rather than 0.
        hpBar.fillAmount =  (float)hp/data.maxHP;
    }

    /// <summary>
    /// killer is used only to call its KillPassive when this hit kills.
    /// </summary>
    public void LostHP(int damage = 0, Character killer = null)
    {   
        // reduce damage
        damage = (damage - def) > 0 ? (damage - def) : 0;
        hp -= damage;
        // This hook runs after hp has dropped, even for zero damage, so passives that test hp or
        // add up damage see the new value.
        LostHPPassive(damage);

        // Zero-damage hits, which is how misses are reported, skip the death check and the damaged
        // animation but still log "-0 HP".
        if(damage != 0) // if damage animation
        {
            if (hp <= 0)
            {
                // A Negi whose passive is still unused survives its first lethal hit through
                // PersonalPassive; the log is replaced by "FINAL STAND", and the damage line is
                // appended after it.
                if(GetComponent<Negi>())
                {
                    if(GetComponent<Negi>().isPassive == false)
                    {
                        GetComponent<Negi>().PersonalPassive();
                        Log();
                        logText.text = "FINAL STAND\n";
                    }
                    else
                    {
                        DeathPassive();
                        if (killer != null)
                        {
                            killer.KillPassive();
                        }

                        hp = 0;
                        isDeath = true;
                        anim.SetBool("isDeath",true);
                        anim.SetTrigger("death");
                        GameManager.GMInstance.CheckEnd();
                    }
                }
                else
                {
                    // DeathPassive and KillPassive run while isDeath is still false, and hp is
                    // clamped to 0 only afterwards.
                    DeathPassive();
                    if (killer != null)
                    {
                        killer.KillPassive();
                    }

                    hp = 0;
                    isDeath = true;
                    anim.SetBool("isDeath",true);
                    anim.SetTrigger("death");
                    GameManager.GMInstance.CheckEnd();
                }
            }
            else
            {
                anim.SetTrigger("damaged");
            }
        }

        // log
        logText.text += "-" + damage.ToString() + " HP\n";
        Log();

        SetHP();
    }

    public void Stun(int time)
    {
        Log();
        stunLeft += time;
        logText.text += "STUN\n";
    }

    public void Silent(int time, int skill)
    {
        // skill is 1-based; any value outside 1 to 3 indexes outside skillLeft and throws.
        skillLeft[skill - 1 ] += time;
        // Unlike Stun, this replaces the log text instead of adding to it.
        Log("SILENT\n");
    }

    public void HealHP(int heal)
    {
        // Healing is capped at maxHP, and the amount logged is what was actually added: hp 900,
        // max 1000 and heal 300 logs +100.
        if(hp + heal > data.maxHP)
        {
            heal = data.maxHP - hp;
            hp += heal;
        }
        else
        {
            hp += heal;
        }

        logText.text += "+" + heal.ToString() + " HP\n";
        SetHP();
        Log();
    }

    public void ResetSilent()
    {
        for(int i=0;i<skillLeft.Length;i++)
        {
            if(skillLeft[i] > 0)
            {
                skillLeft[i]--;
            }
        }
    }

    public void ResetStun()
    {
        if(stunLeft > 0)
        {
            stunLeft--;
        }
    }

    public void Log()
    {
        logText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces the log text; Skill uses this to begin each action's log with the skill name.
    /// </summary>
    public void Log(string text)
    {
        logText.gameObject.SetActive(true);
        logText.text = text;
    }

    public void CloseLog()
    {
        logText.text = "";
        logText.gameObject.SetActive(false);
    }

    /// <summary>
    /// The overrides in Besty and Iris call this first, then rebuild skillInfo from the new mastery
    /// values.
    /// </summary>
    public virtual void Master(int buff = 0)
    {
        Log();
        master1 += buff;
        master2 += buff;
        master3 += buff;
        logText.text += "+" + buff.ToString() + " MAS ALL\n";
    }

    public virtual void Master3(int buff = 0) // only master 3
    {
        Log();
        master3 += buff;
        logText.text += "+" + buff.ToString() + " MAS 3\n";
    }

    public virtual void Shield(int buff = 0)
    {
        Log();
        def += buff;
        logText.text += "+" + buff.ToString() + " DEF\n";
    }

    public virtual void Rage(int buff = 0)
    {
        Log();
        atk += buff;
        logText.text += "+" + buff.ToString() + " ATK\n";
    }

    /// <summary>
    /// Cases 1 to 3 begin the log with skillNames[skillIndex], so skillNames needs at least four
    /// entries; case 4 logs nothing of its own, and any other index does nothing.
    /// </summary>
    public void Skill(Character target)
    {
        switch (skillIndex)
        {
            case 1 : 
            Log(skillNames[1] + "\n");
            Skill1(target);
            break;
            case 2 : 
            Log(skillNames[2] + "\n");
            Skill2(target);
            break;
            case 3 : 
            Log(skillNames[3] + "\n");
            Skill3(target);
            break;
            case 4 : 
            Skill4(target);
            break;
        }
    }

    /// <summary>
    /// Calls the array overloads; index 4 has no AOE form and is ignored here.
    /// </summary>
    public void SkillAOE(Character[] target)
    {
        switch (skillIndex)
        {
            case 1 : 
            Skill1(target);
            break;
            case 2 : 
            Skill2(target);
            break;
            case 3 : 
            Skill3(target);
            break;
        }
    }

    public void SetTarget(bool set)
    {
        boxCollider.enabled = set;
        targetMark.SetActive(set);
    }

    public void SetTurn(bool set)
    {
        turnMark.SetActive(set);
    }

    public virtual void LatePassive() // passive ต้นเทิร์น
    {}

    public virtual void FirstPassive() // passive ต้นเกม
    {}

    public virtual void PersonalPassive() // passive ของตัวละคร นอกเหนือจากนั้น
    {}

    public virtual void KillPassive() // passive ตอนฆ่า 1 ครั้ง
    {}

    public virtual void LatePassiveCounter(Character attacker)
    {}

    public virtual void LatePassive(Character[] target)
    {}

    public virtual void LostHPPassive(int damage) // passive ตอนชิป HP
    {}

    public virtual void DeathPassive() // passive ตอนตาย
    {}

    public virtual void StartPassive()
    {}
 
    public virtual void Skill1(Character target)
    {}

    public virtual void Skill1(Character[] target) // AOE
    {}

    public virtual void Skill2(Character target)
    {}

    public virtual void Skill2(Character[] target) // AOE
    {}

    public virtual void Skill3(Character target)
    {}

    public virtual void Skill3(Character[] target) // AOE
    {}

    public virtual void Skill4(Character target) // สกิลพิเศษ
    {}

}
