/*
 * Hina pays 50 HP in its turn hook and heals 300 on kills; passing this as killer into LostHP is
 * what lets a killing hit call back into KillPassive. Its third skill first hits a random living
 * teammate, then the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hina : Character
{
    public override void LatePassive()
    {
        LostHP(50);
    }

    public override void KillPassive()
    {
        HealHP(300);
    }

    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master1) 
        {
            target.LostHP(atk, this);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
        else
        {
            target.LostHP(0);
        }
    }

    public override void Skill2(Character[] target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 40 + master2) 
        {
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
            // One roll decides the whole sweep: either every character in target takes atk, or
            // none does.
            foreach(Character c in target)
            {
                c.LostHP(atk, this);
            }
        }
    }

    public override void Skill3(Character target)
    {
        List<Character> allies = new List<Character>();
        foreach(Character c in GameManager.GMInstance.chars)
        {
            // The id check leaves Hina out of its own ally list; if no other teammate is alive,
            // the ally hit is skipped and only the target is attacked.
            if(c.team == team && c.isDeath == false && c.id != id)
            {
                allies.Add(c);
            }
        }
        if(allies.Count > 0)
        {
            Character ally = allies[Random.Range(0,allies.Count)];
            if (Random.Range(0,100) < 80 + master3) 
            {
                // Because this is passed here, killing the ally also triggers the kill heal.
                ally.LostHP(atk, this);
                AudioManager.AMInstance.PlaySound(data.clips[3],1);
            }
            else
            {
                ally.LostHP(0);
            }
        }
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 80 + master3) 
        {
            target.LostHP(atk*2, this);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
        else
        {
            target.LostHP(0);
        }
    }
}
