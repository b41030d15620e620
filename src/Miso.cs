/*
 * Miso heals allies and punishes attackers: its counter hook deals 50 to any attacker from another
 * team. Its skills heal one target, heal a group on one shared roll, or give a larger single heal
 * with a chance of self-damage.
 */
using UnityEngine;

public class Miso : Character
{
    public override void LatePassiveCounter(Character attacker)
    {
        if(!(attacker.team == team))
        {
            attacker.LostHP(50);
        }
    }

    public override void Skill1(Character target) // Heal
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80 + master1) 
        {
            target.HealHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
    }

    public override void Skill2(Character[] target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 40 + master2) 
        {
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
            foreach(Character c in target)
            {
                c.HealHP(atk);
            }
        }
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master3) 
        {
            // atk 101 heals 252, because the multiplication runs first and the integer division
            // then drops the half.
            target.HealHP(atk*5/2);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        if (Random.Range(0,100) < 70 + master3) 
        {
            LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }
}
