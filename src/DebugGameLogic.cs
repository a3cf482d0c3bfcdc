/*
 * Builds a test fight at startup: one player and one monster are described as EntityData.CCS
 * records and handed to the EntityManager singleton. The player gets fixed stats and is registered
 * with CtrlPlayer as the main object, while the monster copies its stats and model from the
 * DTMonster table entry for its ID.
 */
using WeltaVel;
using GameMain;
using UnityEngine;

/// <summary>
/// 战斗逻辑
/// </summary>
public class DebugGameLogic : MonoBehaviour
{
    void Start()
    {
        CreatePlayer(24112, new Vector3(60, 0, 20), 0);
        CreateEnemy(140998, new Vector3(60, 0, 40), 0);
    }

    //创建玩家
    private void CreatePlayer(int _model, Vector3 _pos, float _r)
    {
        EntityData.CCS s = new EntityData.CCS()
        {
            ObjIndex = Singleton<EntityManager>.Instance.Counter,
            ObjType = EntityData.CCS.OBJType.Xian,
            Camp = 1,
            HPMax = 1000,
            Atk = 100,
            Def = 1000,
        };

        s.SetModelID(EntityData.CCS.ModelType.Body, _model);
        s.SetTrans(_pos, _r);
        // Uses the same ObjIndex read from Counter above, so CtrlPlayer refers to the entity
        // created on the next line.
        MonoSingleton<CtrlPlayer>.Instance.SetPlayerMainObjindex(s.ObjIndex);
        Singleton<EntityManager>.Instance.CreateEntity(s);
    }

    //创建怪
    private void CreateEnemy(int _objID, Vector3 _pos, float _r)
    {
        var info = Singleton<DTMonster>.Instance.debugGet(_objID);
        // An unknown monster ID only logs an error, and no entity is created.
        if (info == null)
        {
            Debug.LogError("没有怪：" + _objID);
            return;
        }

        EntityData.CCS s = new EntityData.CCS()
        {
            ObjIndex = Singleton<EntityManager>.Instance.Counter,
            ObjType = EntityData.CCS.OBJType.AIMonster,
            ObjID = info.ID,
            Camp = info.Camp,
            MoveSPBase = info.MoveSpeed,
            Zoom = info.Zoom,
            HPMax = info.HP,
            Atk = info.Atk,
            Def = info.Def,
        };

        s.SetModelID(EntityData.CCS.ModelType.Body, info.Model_Body);
        s.SetTrans(_pos, _r);
        Singleton<EntityManager>.Instance.CreateEntity(s);
    }
}
