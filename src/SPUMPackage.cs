/*
 * Serializable data for animation clips, textures and a package grouping them, each with a Clone
 * method that builds a new object with the same field values. SpumPackage.Clone also clones every
 * list element, so editing a copied clip or texture leaves the source unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SpumAnimationClip : ICloneable
{
    public int    index;
    public string Name;
    public string StateType; //상태타입
    public string ClipPath;
    public bool   HasData;
    public string UnitType;
    public string SubCategory;
    public object Clone()
    {
        return new SpumAnimationClip()
        {
            index = index,
            Name = Name,
            StateType = StateType,
            ClipPath = ClipPath,
            HasData = HasData,
            UnitType = UnitType,
            SubCategory = SubCategory,
        };
    }
}

[System.Serializable]
public class SpumTextureData : ICloneable
{
    public string Name;
    public string UnitType;
    public string PartType;
    public string SubType;
    public string PartSubType;
    public string Path;
    public object Clone()
    {
        return new SpumTextureData()
        {
            Name = Name,
            UnitType = UnitType,
            PartType = PartType,
            SubType = SubType,
            PartSubType = PartSubType,
            Path = Path,
        };
    }
}

[System.Serializable]
public class SpumPackage : ICloneable
{
    public string                          Name;
    public string                          Path;
    public string                          Version;
    public string                          CreationDate;
    public List<SpumAnimationClip>         SpumAnimationData    = new List<SpumAnimationClip>();
    public List<SpumTextureData>           SpumTextureData      = new List<SpumTextureData>();
    public object Clone()
    {
        var clone = new SpumPackage()
        {
            Name            = Name,
            Path            = Path,
            Version         = Version,
            CreationDate    = CreationDate,
        };

        // With a null source list, the ?. operator leaves the clone's list null, replacing the
        // empty list from the field initializer; otherwise each element is cloned into a new list.
        clone.SpumAnimationData = SpumAnimationData?
            .Select(a => (SpumAnimationClip)a.Clone()).ToList();
        clone.SpumTextureData = SpumTextureData?
            .Select(t => (SpumTextureData)t.Clone()).ToList();

        return clone;
    }
}
