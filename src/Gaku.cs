/*
 * Gaku gains a one-time attack boost when its HP falls to 40% or below, checked from the damage
 * hook. Its skills are a straight hit, a double hit that can also hurt Gaku, and a shield applied
 * to the chosen target.
 */
using UnityEngine;

public class Gaku : Character
{
    [Header ("Personal")]
    public bool isActivePassive;
    public int atkBuff = 50;


    public override void LostHPPassive(int damage)
    {
        if(!isActivePassive)
        {
            // Multiplying first keeps precision: maxHP 1000 gives a 400 threshold. The check runs
            // after every LostHP, misses included, and isActivePassive stops a second boost.
            if(hp <= data.maxHP*4/10)
            {
                isActivePassive = true;
                Rage(atkBuff);
                AudioManager.AMInstance.PlaySound(data.clips[5],1);
            }
        }
    }

    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80 + master1) 
        {
            target.LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
        else
        {
            target.LostHP(0);
        }
    }

    public override void Skill2(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master2) 
        {
            target.LostHP(atk*2);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }
        else
        {
            target.LostHP(0);
        }

        if (Random.Range(0,100) < 80 + master2) 
        {
            LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master3) 
        {
            target.Shield(atk/2);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        else
        {
            // A miss still calls Shield(0), which logs "+0 DEF".
            target.Shield(0);
        }
    }
}
