/*
 * Noah grows stronger as it is hurt: every full 100 HP of total damage adds 5 attack through Rage,
 * tracked across calls by the two totals. Its skills mix hits with self-healing, and Skill2 can
 * spend Noah's own HP before attacking.
 */
using UnityEngine;

public class Noah : Character
{
    [Header ("Personal")]
    public int totalHPLost;
    public int lastTotalHPLost;


    public override void LostHPPassive(int damage)
    {
        totalHPLost += damage;
        // Compares the steps before and after: a last total of 180 plus 50 damage gives 230, so
        // (230/100)*5 - (180/100)*5 = 5 attack.
        int skillLastLevel = (lastTotalHPLost/100)*5;
        int skillLevel =  (totalHPLost/100)*5;
        Rage(skillLevel - skillLastLevel);       
        lastTotalHPLost = totalHPLost;
    }

    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80  + master1) 
        {
            target.LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
        else
        {
            target.LostHP(0);
        }
        if (Random.Range(0,100) < 80 + master1) 
        {
            HealHP(atk/2);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }

    public override void Skill2(Character target)
    {
        // The self-damage comes before the attack and feeds the Rage passive, so it can raise atk
        // for the hit that follows.
        if (Random.Range(0,100) < 80 + master2) 
        {
            LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[5],1);
        }

        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80 + master2) 
        {
            target.LostHP(atk*2);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }
        else
        {
            target.LostHP(0);
        }
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 60 + master3)
        {
            HealHP(atk*3);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
    }
}
