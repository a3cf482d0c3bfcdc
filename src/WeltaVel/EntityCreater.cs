/*
 * Builds the GameObject and state script for a new entity from its CCS data. CreateNewSB names the
 * object, then picks a layer and a StateBehaviour subclass by ObjType. Game-specific types fall
 * through to CreateNewSB_Extension, and a null result means the type is unknown.
 */
using UnityEngine;

namespace WeltaVel
{
    public class EntityCreater
    {
        public StateBehaviour CreateNewSB(EntityData.CCS _ccs)
        {
            StateBehaviour t_Script = null;
            // The name follows Type(ID)_Index. For example, a Monster with ObjID 3 and ObjIndex 17
            // becomes "Monster(3)_17".
            GameObject t_go = new GameObject(name: Utility.Text.Format("{0}({1})_{2}", _ccs.ObjType.ToString(), _ccs.ObjID.ToString(), _ccs.ObjIndex.ToString()));

            #region 角色：类型-层级-逻辑脚本

            switch (_ccs.ObjType)
            {
                case EntityData.CCS.OBJType.Character:
                case EntityData.CCS.OBJType.Player:
                    // Character and Player share the player layer and the StateEntity script.
                    t_go.SetLayer(Constant.Layer.PlayerLayerId, false);
                    t_Script = t_go.AddComponent<StateEntity>();
                    break;

                case EntityData.CCS.OBJType.Monster:
                    t_go.SetLayer(Constant.Layer.MonsterLayerId, false);
                    t_Script = t_go.AddComponent<StateEntity>();
                    break;

                case EntityData.CCS.OBJType.Wall:
                    t_go.SetLayer(Constant.Layer.WallLayerId, false);
                    t_Script = t_go.AddComponent<StateEntity>();
                    break;

                case EntityData.CCS.OBJType.Missile:
                    t_go.SetLayer(Constant.Layer.MissileLayerId, false);
                    t_Script = t_go.AddComponent<StateEntity>();
                    break;

                case EntityData.CCS.OBJType.Drop:
                    t_go.SetLayer(Constant.Layer.DropLayerId, false);
                    t_Script = t_go.AddComponent<StateDrop>();
                    break;

                default:
                    // Types not listed here go to the extension, which returns null for anything
                    // it doesn't list either.
                    t_Script = CreateNewSB_Extension(_ccs, t_go);
                    break;
            }

            #endregion 角色：类型-层级-逻辑脚本

            if (t_Script != null)
            {
                // ReSet runs only after a script was attached. An unknown type logs the type and
                // returns null.
                _ccs.ReSet();
            }
            else
            {
                Log.Error("未定义的角色类型：" + _ccs.ObjType);
            }
            return t_Script;
        }

        /// <summary>
        /// Game-side types reuse the base layers: Xian uses the player layer, AIMonster the monster
        /// layer and Box the drop layer, each with its own GameMain script.
        /// </summary>
        private StateBehaviour CreateNewSB_Extension(EntityData.CCS _ccs, GameObject _GO)
        {
            StateBehaviour t_Script = null;
            // 角色：类型-层级-逻辑脚本
            switch (_ccs.ObjType)
            {
                //----追加Stste脚本----
                case EntityData.CCS.OBJType.Xian:
                    _GO.SetLayer(Constant.Layer.PlayerLayerId, false);
                    t_Script = _GO.AddComponent<GameMain.StateXian>();
                    break;

                case EntityData.CCS.OBJType.AIMonster:
                    _GO.SetLayer(Constant.Layer.MonsterLayerId, false);
                    t_Script = _GO.AddComponent<GameMain.StateAIMonster>();
                    break;

                case EntityData.CCS.OBJType.Box:
                    _GO.SetLayer(Constant.Layer.DropLayerId, false);
                    t_Script = _GO.AddComponent<GameMain.StateBox>();
                    break;
            }
            return t_Script;
        }
    }
}
