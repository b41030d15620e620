/*
 * Negi survives its first lethal hit: while isPassive is false, LostHP calls PersonalPassive,
 * which sets HP to 1 and marks the passive used. Skill1 calls the game manager's
 * SetUpBtnSilent(4), and Skill4 applies the silence plus a follow-up hit. Skill3's hit chance
 * doubles while Negi is below half HP.
 */
using UnityEngine;

public class Negi : Character
{
    [Header ("Personal")]
    public int silentTimes = 3;
    public bool isPassive;

    public override void PersonalPassive()
    {
        isPassive = true;
        // Setting hp to 1 overrides whatever negative value LostHP left; the damage line is still
        // logged afterwards.
        hp = 1;
        SetHP();
        AudioManager.AMInstance.PlaySound(data.clips[6],1);
    }

    public override void Skill1(Character target) // special
    {
        if (Random.Range(0,100) < 80 + master1) 
        {
            GameManager.GMInstance.SetUpBtnSilent(4);
        }
    }

    public override void Skill2(Character target)
    {
        anim.SetTrigger("attack");
        if (Random.Range(0,100) < 70 + master2) 
        {
            target.LostHP(atk*2);
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        else
        {
            target.LostHP(0);
        }

        if (Random.Range(0,100) < 70 + master2) 
        {
            LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[4],1);
        }
        
    }

    public override void Skill3(Character target)
    {
        anim.SetTrigger("attack");
        // The test is strictly below half: with maxHP 1000, hp 499 uses 60 and hp 500 uses 30.
        if (hp < data.maxHP/2)
        {
            if (Random.Range(0,100) < 60 + master3) 
            {
                target.LostHP(atk*3);
                AudioManager.AMInstance.PlaySound(data.clips[5],1);
            }
            else
            {
                target.LostHP(0);
            }
        }
        else
        {
            if (Random.Range(0,100) < 30 + master3) 
            {
                target.LostHP(atk*3);
                AudioManager.AMInstance.PlaySound(data.clips[5],1);
            }
            else
            {
                target.LostHP(0);
            }
        }
    }

    public override void Skill4(Character target)
    {
        anim.SetTrigger("attack");
        target.Silent(silentTimes,silentSkill);
        AudioManager.AMInstance.PlaySound(data.clips[1],1);

        // The follow-up hit rolls against master1, because Character has no fourth mastery.
        if (Random.Range(0,100) < 80  + master1) 
        {
            target.LostHP(atk);
            AudioManager.AMInstance.PlaySound(data.clips[2],1);
        }
        else
        {
            target.LostHP(0);
        }
        
    }
}
