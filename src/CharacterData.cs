/*
 * A shared asset holding skill text, targeting, sound clips and base stats, which Character.Awake
 * reads to set up each instance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterData", menuName = "Scriptable/CharacterData")]
public class CharacterData : ScriptableObject
{
    public string[] skillNames;
    public Target[] skillTarget;
    [TextArea(5,10)]
    public string[] skillInfo;
    public AudioClip[] clips;
    [Header("Required")]
    public int maxHP = 1000;
    public int oriAtk = 100;

}
