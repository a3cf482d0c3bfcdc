/*
 * Spawns two Box entities at startup by filling an EntityData.CCS and passing it to the
 * EntityManager singleton.
 */
using WeltaVel;
using UnityEngine;
/// <summary>
/// 创建箱
/// </summary>
public class DebugCreateBox : MonoBehaviour
{
    void Start()
    {
        CreateBox(1121, 65, 25);
        CreateBox(1131, 60, 25);
    }

    private void CreateBox(int _id, float _x, float _y)
    {
        EntityData.CCS s = new EntityData.CCS()
        {
            ObjIndex = Singleton<EntityManager>.Instance.Counter,
            ObjType = EntityData.CCS.OBJType.Box,
            ObjID = _id,
            Radius = 1,
        };
        // The x and y arguments become world x and z, with height 0 and rotation 0.
        s.SetTrans(new Vector3(_x, 0, _y), 0);
        Singleton<EntityManager>.Instance.CreateEntity(s);
    }
}
