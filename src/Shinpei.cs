/*
 * Shinpei gains attack each time its turn hook runs and from Skill2's second roll. Skill1 heals
 * Shinpei and can stun the target, and Skill3 risks a fifth of Shinpei's current HP for a triple
 * hit.
 */
using UnityEngine;

public class Shinpei : Character
{
    [Header ("Personal")]
    [SerializeField] int damageBuff = 10;

    public override void LatePassive()
    {
        Rage(damageBuff);
    }

    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80 + master1) 
        {
            // This heals Shinpei, not the target.
            HealHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
        if (Random.Range(0,100) < 50 + master1) 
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

        if (Random.Range(0,100) < 70 + master2) 
        {
            // This is a fixed 10, separate from the damageBuff field the passive uses.
            Rage(10);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master3) 
        {
            target.LostHP(atk*3);
            AudioManager.AMInstance.PlaySound(data.clips[5],1);
        }
        else
        {
            target.LostHP(0);
        }

        if (Random.Range(0,100) < 70 + master3) 
        {
            // The cost scales with current HP and is then reduced by defense: hp 500 with def 10
            // loses 90.
            LostHP(hp/5);
            AudioManager.AMInstance.PlaySound(data.clips[6],1);
        }
    }
}
