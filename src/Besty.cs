/*
 * Besty deals damage with falling hit chances and rising multipliers. Its turn-start passive
 * raises all three masteries, and the Master override rewrites the skill texts so the percentages
 * they show follow the current chances.
 */
using UnityEngine;

public class Besty : Character
{

    [Header ("Personal")]
    [SerializeField] int masterBuff = 2;

    public override void LatePassive()
    {
        Master(masterBuff);
    }

    /// <summary>
    /// The bases shown here have to match the constants in Skill1 to Skill3; with master1 at 2,
    /// Skill1 shows 82%.
    /// </summary>
    public override void Master(int buff = 0)
    {
        base.Master(buff);
        int skill1 = 80 + master1;
        int skill2 = 50 + master2;
        int skill3 = 10 + master3;
        skillInfo[1] = "I.Easy Kill\r\n'Deal' (100% ATK) to 1 enemy <color=\"yellow\">(" + skill1.ToString() + "%)</color>";            
        skillInfo[2] = "II.Hard Kill\r\n'Deal' (250% ATK) to 1 enemy <color=\"yellow\">(" + skill2.ToString() + "%)</color>";            
        skillInfo[3] = "III.Kill La Kill\r\n'Deal' (500% ATK) to 1 enemy <color=\"yellow\">(" + skill3.ToString() + "%)</color>";            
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
        if (Random.Range(0,100) < 50 + master2) 
        {
            // Multiplying before dividing keeps more of the half: atk 101 gives 505/2 = 252, while
            // 101/2*5 would give 250.
            target.LostHP(atk*5/2); // 2.5x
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
        // With master3 at 0, only the rolls 0 to 9 succeed.
        if (Random.Range(0,100) < 10 + master3) 
        {
            target.LostHP(atk*5); // 5x
            AudioManager.AMInstance.PlaySound(data.clips[3],1);
        }
        else
        {
            target.LostHP(0);
        }
    }
}
