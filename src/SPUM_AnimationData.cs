using UnityEngine;

/// <summary>
/// Serializable record pointing to an animation clip folder for one unit and state type.
/// </summary>
[System.Serializable]
public class SPUM_AnimationData
{
    public string UnitType;
    public string StateType; //상태타입
    public string Path;       //애니메이션 클립 포함된 폴더 
    public string PackageName;
    public float  SpeedParam;  //애니메이션 내 가중치 곱한값.
}
