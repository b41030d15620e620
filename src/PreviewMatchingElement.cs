/*
 * Serializable record holding unit, part and item path strings, Index and MaskIndex, a UI Image
 * reference and a Color.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PreviewMatchingElement
{
    public string     UnitType;
    public string     PartType;
    public string     PartSubType;
    public int        Index;
    public string     Dir;
    public string     Structure;
    public string     ItemPath;
    public int        MaskIndex;
    public Image      image;
    public Color      Color;
}
