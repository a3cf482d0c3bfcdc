/*
 * Holds the spawn description for one entity: CCS collects identity, type, camp, movement,
 * collision and combat stats, plus per-slot model IDs, a position, a Y rotation and a list of
 * fabao IDs. Callers fill the public fields, then call SetModelID and SetTrans before passing the
 * record to the entity manager, as the debug spawners do. ReSet refills current HP and MP from
 * their maxima.
 */
using System.Collections.Generic;
using GameMain;
using UnityEngine;
using WeltaVel;

public class EntityData
{
    public class CCS
    {
        public enum ModelType
        {
            None,
            Body,
            Weapon,
        }

        public enum OBJType
        {
            /// <summary>
            /// The numeric values are not sequential: Drop is 4, Player through AIMonster run from
            /// 49 to 52, and Box is 65.
            /// </summary>
            None = -1,
            Object = 0,
            Wall = 1,       //墙
            Missile = 2,    //弹道
            Character = 3,  //角色
            Player = 49,
            Monster = 50,  //怪物
            Drop = 4,       //掉落物
            Xian = 51,  //玩家

            AIMonster = 52, //AI怪物

            //地图
            Box = 65,   //箱子

        };

        //实体ID
        public long ObjIndex;

        //名字
        public string Name;

        //实体类型ID
        public int ObjID;

        //实体类型
        public OBJType ObjType;

        //阵营
        public int Camp;

        // Fsm移动状态使用
        public float MoveSPBase = 5;
        public float MoveSPUp = 1;

        public float Zoom = 1;

        //是否在可碰撞区域内
        public bool IsCollision = false;
        //死亡
        public bool IsDead = false;
        public float Radius = 0.5f; //碰撞半径
        //选中
        public bool IsCanSelect = true;
        public int Quality = 0;

        public float HPMax = 0;
        public float HPNow = 0;
        public float MPMax = 0;
        public float MPNow = 0;
        public float MPGrow = 0;//MP恢复

        public int Atk = 0;
        public int Def = 0;

        //==================模型资源
        private Dictionary<ModelType, int> dicModelID = new Dictionary<ModelType, int>();
        public void SetModelID(ModelType _type, int _ID)
        {
            dicModelID[_type] = _ID;
        }
        /// <summary>
        /// Returns 0 for any slot never set, for example Weapon when only Body was assigned.
        /// </summary>
        public int GetModelID(ModelType _type)
        {
            int ret;
            if (dicModelID.ContainsKey(_type))
            {
                ret = dicModelID[_type];
            }
            else
            {
                ret = 0;
            }

            return ret;
        }
        /// <summary>
        /// Returns the live dictionary, so changes the caller makes also change this record.
        /// </summary>
        public Dictionary<ModelType, int> GetModelIDAll()
        {
            return dicModelID;
        }

        //==================怪物位置
        private Vector3 m_postion = Vector3.zero;
        /// <summary>
        /// Position and rotation are stored separately, and rotation is a Y-axis angle only.
        /// </summary>
        public void SetTrans(Vector3 _postion, float _rotateY)
        {
            SetPostion(_postion);
            SetRotateY(_rotateY);
        }

        public void SetPostion(Vector3 _postion)
        {
            m_postion = _postion;
        }
        public Vector3 GetPostion()
        {
            return m_postion;
        }
        private float fRotateY;
        //怪物朝向
        public void SetRotateY(float _rotateY)
        {
            fRotateY = _rotateY;
        }
        public float GetRotateY()
        {
            return fRotateY;
        }

        //=================法宝ID
        private List<int> listFabapID = new List<int>();
        /// <summary>
        /// Stores the caller's list itself, so later AddFabaoID calls also change that list.
        /// </summary>
        public void SetFabapID(List<int> _fabao)
        {
            listFabapID = _fabao;
        }
        public void AddFabaoID(int _fabao)
        {
            listFabapID.Add(_fabao);
        }
        public List<int> GetFabaoIDAll()
        {
            return listFabapID;
        }
        //重置
        public void ReSet()
        {
            // Only current HP and MP are reset, and other state such as IsDead is left as it is.
            HPNow = HPMax;
            MPNow = MPMax;
        }
    }
}
