using UnityEngine;
using GameMain;
using LitJson;

public class DebugLitJson : MonoBehaviour
{
    void Start()
    {
        Debug.Log(JsonMapper.ToObject<DRSkill.E>(m).Time);

    }

    /// <summary>
    /// Start parses this JSON into DRSkill.E and logs its Time, which is 1.6 here.
    /// </summary>
    string m = "{\"DmgType\":1,\"Time\":1.6,\"AtkRange\":8,\"TargetMaxCount\":-1}";
}
