/*
 * Iris turns damage taken into mastery: each full 50 HP of total loss adds one point to all three
 * masteries, and the Master override refreshes the skill texts. Skill3 calls the game manager's
 * SetUpBtnSilent(4), and Skill4 silences the target's skill picked by silentSkill for silentTimes.
 */
using UnityEngine;

public class Iris : Character
{
    [Header ("Personal")]
    public int silentTimes = 3;
    public int totalHPLost;
    public int lastTotalHPLost;


    public override void LostHPPassive(int damage)
    {
        totalHPLost += damage;
        // Compares the 50-HP steps before and after: a last total of 40 plus 70 damage gives 110,
        // so 110/50 - 40/50 = 2 points. A step difference of 0 still goes through Master and logs
        // +0.
        int skillLastLevel = lastTotalHPLost/50;
        int skillLevel =  (totalHPLost/50);
        Master(skillLevel - skillLastLevel);       
        lastTotalHPLost = totalHPLost;
    }

    public override void Master(int buff = 0)
    {
        base.Master(buff);
        int skill1 = 80 + master1;
        int skill1Debuff = 40 + master1;
        int skill2 = 70 + master2;
        int skill2Heal = 50 + master2;
        // These bases have to match the constants in Skill1 to Skill3.
        int skill3 = 90 + master3;

        skillInfo[1] = "I.Moon Halo\r\n'Deal' (150% ATK) to 1 enemy  <color=\"yellow\">(" + skill1.ToString() + "%)</color> and 'Stun' that enemy <color=\"yellow\">(" + skill1Debuff.ToString() + "%)</color>";            
        skillInfo[2] = "II.Nightglow\r\n'Deal' (100% ATK) to 1 enemy  <color=\"yellow\">(" + skill2.ToString() + "%)</color> and 'Heal' (150% ATK) to self <color=\"yellow\">(" + skill2Heal.ToString() + "%)</color>";            
        skillInfo[3] = "III.Impact\r\n'Silent' (1 skill, 3 time) to 1 enemy <color=\"yellow\">(" + skill3.ToString() + "%)</color>";            
    }
    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80  + master1) 
        {
            // This is 150% in integer maths: atk 101 deals 151 before defense.
            target.LostHP(atk*3/2);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
        else
        {
            target.LostHP(0);
        }
        
        // The stun rolls separately from the hit, so a miss can still stun.
        if (Random.Range(0,100) < 40 + master1) 
        {
            target.Stun(1);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }
    }

    public override void Skill2(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master2) 
        {
            target.LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        else
        {
            target.LostHP(0);
        }

        if (Random.Range(0,100) < 50 + master2) 
        {
            HealHP(atk*3/2);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }

    public override void Skill3(Character target)
    {
        if (Random.Range(0,100) < 90 + master3) 
        {
            GameManager.GMInstance.SetUpBtnSilent(4);
        }
    }

    public override void Skill4(Character target)
    {
        anim.SetTrigger("attack");
        // silentSkill picks the 1-based skill counter; it has to be 1 to 3 for Silent to index
        // skillLeft.
        target.Silent(silentTimes,silentSkill);
        AudioManager.AMInstance.PlaySound(data.clips[5],1);
    }

}
