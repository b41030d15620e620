/*
 * Baro trades its own HP for damage: most skills roll separately for self-harm and for the effect,
 * and when Baro dies it strikes every living character of the other team once for its attack
 * value.
 */
using UnityEngine;

public class Baro : Character
{

    public override void DeathPassive()
    {
        AudioManager.AMInstance.PlaySound(data.clips[5],1);
        // LostHP runs this before flagging Baro dead; enemies it kills go through their own LostHP
        // with no killer passed, so no KillPassive fires.
        foreach(Character c in GameManager.GMInstance.chars)
        {
            if(c.team != team && c.isDeath == false)
            {
                c.LostHP(atk);
            }
        }
    }

    public override void Skill1(Character target)
    {
        // The self-damage roll and the attack roll are independent with the same chance, so
        // either, both or neither can happen, and the attack still runs after a self-hit.
        if (Random.Range(0,100) < 80 + master1) 
        {
            LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }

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
        // target is unused here; both rolls affect only Baro.
        if (Random.Range(0,100) < 80 + master2) 
        {
            HealHP(atk*2);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }

        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80 + master2) 
        {
            LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
    }
        

    public override void Skill3(Character target)
    {
        if (Random.Range(0,100) < 70 + master3) 
        {
            LostHP(atk*2);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }

        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master3) 
        {
            target.LostHP(atk*3);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        else
        {
            target.LostHP(0);
        }
    }
}
