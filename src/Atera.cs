/*
 * Atera raises its own defense once through the first-passive hook, has one guaranteed hit, and
 * has two stronger hits whose chance grows with mastery; each hit goes through the target's LostHP
 * and plays a clip from its data.
 */
using UnityEngine;

public class Atera : Character
{
    [Header ("Personal")]
    [SerializeField] int passive = 25;

    public override void FirstPassive()
    {
        Shield(passive);
        AudioManager.AMInstance.PlaySound(data.clips[4],1);
    }

    public override void Skill1(Character target)
    {
        target.LostHP(atk);
        anim.SetTrigger("attack");
        AudioManager.AMInstance.PlaySound(data.clips[1],1);
    }

    public override void Skill2(Character target)
    {
        anim.SetTrigger("attack");
        // Random.Range(0,100) yields 0 to 99, so with master2 at 0 exactly 70 of the 100 values
        // land the double hit.
        if (Random.Range(0,100) < 70 + master2) 
        {
            target.LostHP(atk*2);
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
        if (Random.Range(0,100) < 40 + master3) 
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
