/*
 * Eden builds toward a single long-shot finisher: its turn hook adds a large third-skill mastery
 * when the game's turn count is exactly 20, and the Master3 override keeps the third skill's text
 * in step. Its other skills heal Eden itself or stun the target.
 */
using UnityEngine;

public class Eden : Character
{
    [Header ("Personal")]
    public int passive = 69;

    public override void StartPassive()
    {
        // This is an equality check, not a threshold, so the bonus fires only on calls made while
        // totalTurn is 20.
        if (GameManager.GMInstance.totalTurn == 20)
        {
            Master3(passive);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }
    
    public override void Master3(int buff)
    {
        base.Master3(buff);
        // The 1 matches Skill3's base chance; with the default passive of 69, the text shows 70%.
        int skill3 = 1 + master3;
        skillInfo[3] = "III.Death\r\n'Deal' (10000% ATK) to 1 enemy <color=\"yellow\">(" + skill3.ToString() + "%)</color>";            
    }

    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 50  + master1) 
        {
            HealHP(atk/2);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
    }

    public override void Skill2(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 50 + master2) 
        {
            target.Stun(1);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 1 + master3) 
        {
            target.LostHP(atk*10000);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        else
        {
            target.LostHP(0);
        }
    }
}
