/*
 * Mia heals itself in the turn hook and can heal and shield a chosen target. Its third skill pairs
 * a tenfold heal with a roll that spends all of Mia's current HP.
 */
using UnityEngine;

public class Mia : Character
{
    [Header ("Personal")]
    [SerializeField] int healing = 50;

    public override void LatePassive()
    {
        HealHP(healing);
    }

    public override void Skill1(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master1) 
        {
            target.HealHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[1],1);
        }
        // The heal and the shield roll independently, so either can land without the other.
        if (Random.Range(0,100) < 40 + master1) 
        {
            target.Shield(atk/4);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }
    }

    public override void Skill2(Character[] target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 40 + master2) 
        {
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
            foreach(Character c in target)
            {
                c.LostHP(atk);
            }
        }
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master3) 
        {
            target.HealHP(atk*10);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
        if (Random.Range(0,100) < 70 + master3) 
        {
            // The self-hit goes through Mia's own defense, so it empties her HP only when def is
            // 0: hp 300 with def 25 leaves 25.
            LostHP(hp);
            AudioManager.AMInstance.PlaySound(data.clips[5],1);
        }
    }
}
