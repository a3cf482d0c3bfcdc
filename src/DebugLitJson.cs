/*
 * Deserializes a fixed JSON string into DRSkill.E with LitJson and logs its Time field, 1.6 here.
 */
using UnityEngine;
using GameMain;
using LitJson;

public class DebugLitJson : MonoBehaviour
{
    void Start()
    {
        Debug.Log(JsonMapper.ToObject<DRSkill.E>(json).Time);

    }

    string json = "{\"DmgType\":1,\"Time\":1.6,\"AtkRange\":8,\"TargetMaxCount\":-1}";
}
