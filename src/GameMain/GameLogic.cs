/*
 * Runs the local level flow. Start reads the marker objects placed in the scene, then on the next
 * frame spawns the player at map 0 and the boxes, spawns map 1 wave 1 and flies the player to map
 * 1's start. Each death event removes a tracked enemy. When the last one dies, LogicNext runs one
 * second later and spawns the next wave, or moves on to the next map's first wave and shows the
 * fabao popup, or logs that the level is cleared. The counters CurrentMap and CurrentBo, the enemy
 * index list and MonsterCount are shared by these steps and sent to the HUD through OnUIShow.
 */
using WeltaVel;
using System.Collections.Generic;
using Utility;
using UnityEngine;

namespace GameMain
{
    public class GameLogic : MonoSingleton<GameLogic>
    {

        //开始：关卡 的 场景，创建完 进入地图初始
        public GameObject MapStart;
        /// <summary>
        /// Key is the marker's map number. Entry 0 is the player spawn, and FlyToNext reads the
        /// entry for CurrentMap.
        /// </summary>
        private Dictionary<int, PositionItem> dicMapStart = new Dictionary<int, PositionItem>();

        //用于建立怪物的位置
        public GameObject CreateMonsterTrans;
        /// <summary>
        /// Spawn points grouped by map number, then by wave number.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<PositionItem>>> dicCreateMonster = new Dictionary<int, Dictionary<int, List<PositionItem>>>();

        //用于建立宝箱的位置
        public GameObject CreateBoxTrans;
        private List<PositionItem> listBox = new List<PositionItem>();

        //用于创建的UI需要的回调
        private UpdateUIChange updateUIChange;

        /// <summary>
        /// 当前地图
        /// 0 = 测试地图
        /// 1 = 正式1地图
        /// </summary>
        private int CurrentMap;
        /// <summary>
        /// 当前波次
        /// 第几批怪
        /// </summary>
        private int CurrentBo;

        //当前波次怪物总数
        private int MonsterCount = 0;
        //死掉的怪物索引列表
        private List<long> listEnemy = new List<long>();
        //记录角色
        private StateXian Player;


        #region 初始
        private void Start()
        {
            // The death listener is registered before any entity exists, so no death event is
            // missed.
            Singleton<EventManager>.Instance.RegisterListener((int)Enum_EvtModel.OnSBDead, OnSBDead);
            //初始HUD容器
            Singleton<HudManager>.Instance.Init();
            //创建游戏中窗口
            MonoSingleton<FUIManager>.Instance.ShowWindow(FUIID.FUIWindGame, false, updateUIChange);

            //加载关卡文件
            LoadMap();

            //第一帧生效
            MonoSingleton<CoroutineManager>.Instance.WaitFrameDoAction(LogicStart);
        }

        private void OnDestroy()
        {
            // The listener registered in Start goes with the level.
            Singleton<EventManager>.Instance.RemoveListener((int)Enum_EvtModel.OnSBDead, OnSBDead);
        }

        /// <summary>
        /// 一切计算后，开始逻辑
        /// </summary>
        private void LogicStart()
        {
            //创建角色
            CreatePlayer(24112, dicMapStart[0].Position, dicMapStart[0].RotationY);

            //创建宝箱
            foreach (PositionItem item in listBox)
            {
                CreateBox(item.ID, item.Position);
            }

            // The player starts at map 0 while the first wave comes from map 1. The flight below,
            // one frame later, carries the player to map 1's start.
            CurrentMap = 1;
            CurrentBo = 1;
            CreateMonster(CurrentMap, CurrentBo);
            MonoSingleton<CoroutineManager>.Instance.WaitFrameDoAction(FlyToNext);
        }
        #endregion

        #region 加载关卡
        /// <summary>
        /// 加载所有关卡文件
        /// </summary>
        private void LoadMap()
        {
            // GetComponentsInChildren skips inactive children by default, so markers must be
            // active when this runs. Each container is deactivated after it has been read.
            MapStart[] arrMapStart = MapStart.GetComponentsInChildren<MapStart>();
            foreach (var item in arrMapStart)
            {
                // For a duplicate map number the first marker is kept and the others are only
                // logged.
                if (!dicMapStart.ContainsKey(item.Map))
                {
                    dicMapStart.Add(item.Map, new PositionItem(item.Map, item.transform));

                    //临时，创建地面
                    if (item.Map == 0)
                    {
                        CreatePlayerMap(item.transform.position);
                    }
                }
                else
                {
                    Debug.LogError("重复的起始地图点" + item.Map);
                }
            }
            MapStart.SetActive(false);

            //把怪 分类
            CreateMonster[] arrCreateMonster = CreateMonsterTrans.GetComponentsInChildren<CreateMonster>();
            foreach (var item in arrCreateMonster)
            {
                if (!dicCreateMonster.ContainsKey(item.Map))
                {
                    dicCreateMonster.Add(item.Map, new Dictionary<int, List<PositionItem>>());
                }
                if (!dicCreateMonster[item.Map].ContainsKey(item.Bo))
                {
                    dicCreateMonster[item.Map].Add(item.Bo, new List<PositionItem>());
                }
                // Example: a marker with map 1 and wave 2 is added to dicCreateMonster[1][2],
                // keeping the marker's monster ID and pose.
                dicCreateMonster[item.Map][item.Bo].Add(new PositionItem(item.MonsterID, item.transform));
            }
            CreateMonsterTrans.SetActive(false);


            //创建宝箱
            CreateBox[] arrCreateBox = CreateBoxTrans.GetComponentsInChildren<CreateBox>();
            foreach (var item in arrCreateBox)
            {
                listBox.Add(new PositionItem(item.BoxID, item.transform));
            }
            CreateBoxTrans.SetActive(false);

        }

        //测试用地板
        private void CreatePlayerMap(Vector3 _pos)
        {
            // A quad rotated 90 degrees about X lies flat 0.01 below the start point. With its
            // renderer disabled it is invisible but keeps the collider that CreatePrimitive adds.
            GameObject floor = GameObject.CreatePrimitive(PrimitiveType.Quad);
            floor.SetParent(this.transform);
            //场景
            floor.SetLayer(Constant.Layer.MapLayerId);
            floor.transform.position = _pos + new Vector3(0, -0.01f, 0);
            floor.transform.rotation = Quaternion.Euler(90, 0, 0);
            floor.GetComponent<MeshRenderer>().enabled = false;
        }

        //测试用角色
        private void CreatePlayer(int _model,  Vector3 _pos, float _r)
        {
            EntityData.CCS ccs = new EntityData.CCS();
            ccs.ObjIndex = Singleton<EntityManager>.Instance.Counter;
            ccs.ObjType = EntityData.CCS.OBJType.Xian;

            ccs.Camp = 1;
            ccs.HPMax = 20000f;
            ccs.Atk = 100;
            ccs.Def = 2;


            ccs.SetModelID(EntityData.CCS.ModelType.Body, _model);
            ccs.SetTrans(_pos, _r);

            // The main player index is registered with CtrlPlayer before the entity is created.
            MonoSingleton<CtrlPlayer>.Instance.SetPlayerMainObjindex(ccs.ObjIndex);

            // The cast gives null if the created entity is not a StateXian. FlyToNext and OnSBDead
            // use Player.
            Player = Singleton<EntityManager>.Instance.CreateEntity(ccs) as StateXian;
        }

        //测试用怪物
        private void CreateEnemy(int _objID, Vector3 _pos, float _r)
        {
            DTMonster.Info tab = Singleton<DTMonster>.Instance.debugGet(_objID);
            // An unknown monster ID is logged and skipped, so no entity is created and nothing is
            // added to listEnemy.
            if(tab == null)
            {
                Debug.LogError("没有怪：" + _objID);
                return;
            }


            EntityData.CCS ccs = new EntityData.CCS();
            ccs.ObjIndex = Singleton<EntityManager>.Instance.Counter;
            ccs.ObjType = EntityData.CCS.OBJType.AIMonster;
            ccs.ObjID = tab.ID;
            ccs.Camp = tab.Camp;
            ccs.MoveSPBase = tab.MoveSpeed;

            ccs.Zoom = tab.Zoom;
            ccs.HPMax = tab.HP;
            ccs.Atk = tab.Atk;
            ccs.Def = tab.Def;

            ccs.SetModelID(EntityData.CCS.ModelType.Body, tab.Model_Body);
            ccs.SetTrans(_pos, _r);

            StateBehaviour sb = Singleton<EntityManager>.Instance.CreateEntity(ccs);
            //记录场景怪索引
            listEnemy.Add(sb.CCS.ObjIndex);
        }

        //测试用宝箱
        private void CreateBox(int _id, Vector3 _pos)
        {
            EntityData.CCS ccs = new EntityData.CCS();
            ccs.ObjIndex = Singleton<EntityManager>.Instance.Counter;
            ccs.ObjType = EntityData.CCS.OBJType.Box;
            ccs.ObjID = _id;
            // Boxes get a fixed radius of 1 and rotation 0.
            ccs.Radius = 1f;

            ccs.SetTrans(_pos, 0);

            Singleton<EntityManager>.Instance.CreateEntity(ccs);
        }
        #endregion

        #region 本地战斗逻辑
        /// <summary>
        /// 飞往地图节点
        /// </summary>
        public void FlyToNext()
        {
            //打断动作
            Player.Cancel_ToStand();
            // This is called one frame after LogicStart and from the fabao popup. CurrentMap needs
            // a MapStart marker, or the lookup throws KeyNotFoundException.
            Player.Do_FlyMap(dicMapStart[CurrentMap].Position, dicMapStart[CurrentMap].RotationY, this.FlyFinish);
        }

        /// <summary>
        /// 飞往地图节点 结束回调
        /// </summary>
        private void FlyFinish()
        {
            Player.Do_Stand();
        }

        /// <summary>
        /// 当前波次创建一波怪
        /// </summary>
        private void CreateMonster(int _map, int _bo)
        {
            // A missing map or wave is only logged. No enemies are spawned, so no wave-clear can
            // follow.
            if (dicCreateMonster.ContainsKey(_map))
            {
                if (dicCreateMonster[_map].ContainsKey(_bo))
                {
                    //记录波次怪物数量
                    MonsterCount = dicCreateMonster[_map][_bo].Count;
                    foreach (PositionItem item in dicCreateMonster[_map][_bo])
                    {
                        CreateEnemy(item.ID, item.Position, item.RotationY);
                    }
                    //刷新UI显示
                    UpdateUIShow();
                }
                else
                {
                    Debug.Log(string.Format("地图{0}没有第{1}波怪", _map, _bo));
                }
            }
            else
            {
                Debug.Log("没有地图：" + _map);
            }
        }

        /// <summary>
        /// 怪物死亡时的 回调
        /// </summary>
        private void OnSBDead(params object[] dataArray)
        {
            // Index 0 must be a boxed long, because unboxing any other numeric type throws
            // InvalidCastException.
            long sbObjIndex = (long)dataArray[0];
            if(listEnemy.Contains(sbObjIndex))
            {
                //移除敌人索引
                listEnemy.Remove(sbObjIndex);
                //刷新UI显示
                UpdateUIShow();
                //打完，等1秒开始飞往下一个节点
                if (listEnemy.Count <= 0)
                {
                    // Example: in a wave of 3, the third tracked death empties the list and
                    // schedules LogicNext one second later.
                    MonoSingleton<CoroutineManager>.Instance.WaitTimeDoAction(LogicNext, 1f);
                }
                
            }
            else
            {
                // Deaths that are not tracked enemies are only logged, including the player's.
                if(Player.CCS.ObjIndex == sbObjIndex)
                {
                    Debug.Log("你死了");
                }
                else
                {
                    Debug.Log("死了个关卡进度不相关的" + sbObjIndex);
                }
            }
        }

        /// <summary>
        /// 下一波次|地图进度
        /// </summary>
        void LogicNext()
        {
            // Example: if map 1 has waves 1 and 2 and map 2 has wave 1, clearing map 1 wave 2
            // finds no wave 3, so the map becomes 2 and the wave becomes 1. That wave is spawned
            // and the popup is shown.
            CurrentBo++;
            //检查是否满足当前地图下一个进度
            if (dicCreateMonster[CurrentMap].ContainsKey(CurrentBo))
            {
                CreateMonster(CurrentMap, CurrentBo);
            }
            else
            {
                CurrentMap++;
                CurrentBo = 1;

                //检查是否满足下一张地图第1个进度
                if (dicCreateMonster.ContainsKey(CurrentMap))
                {
                    CreateMonster(CurrentMap, CurrentBo);
                    //创建法宝窗
                    MonoSingleton<FUIManager>.Instance.ShowWindow(FUIID.FUIWindFabaoPop);
                }
                else
                {
                    Debug.Log("通关了");
                }
            }
        }
        #endregion

        /// <summary>
        /// 为了保存各种功能需求的坐标
        /// </summary>
        private class PositionItem
        {
            public int ID;
            public Vector3 Position;
            public float RotationY;

            public PositionItem(int _id, Transform _trans)
            {
                this.ID = _id;
                this.Position = _trans.position;
                // Only the yaw is kept from the marker's rotation.
                this.RotationY = _trans.rotation.eulerAngles.y;
            }

            public PositionItem(int _id, Vector3 _pos, float _r)
            {
                this.ID = _id;
                this.Position = _pos;
                this.RotationY = _r;
            }
        }

        private void UpdateUIShow()
        {
            // The payload order is map, wave, enemies left, wave total. FUIWindGame reads indexes
            // 0, 2 and 3.
            Singleton<EventManager>.Instance.SendEvent((int)Enum_Evt.OnUIShow, CurrentMap, CurrentBo, listEnemy.Count, MonsterCount);
        }
    }
}
