/*
 * Keeps live entities in a dictionary keyed by ObjIndex. CreateEntity looks up the index, then
 * either builds a new entity through EntityCreater or re-applies CCS data to the one it finds. It
 * then snaps non-Character entities to the ground by raycast. New entities go under a root that
 * survives scene loads, and Counter is moved past each index as it gets taken.
 */
using System.Collections.Generic;
using UnityEngine;
namespace WeltaVel
{
    public class EntityManager : Singleton<EntityManager>
    {
        private EntityCreater Creater = new EntityCreater();
        /// <summary>
        /// Each ObjIndex holds at most one entity. A repeated CreateEntity with the same index
        /// updates the entity instead of adding one.
        /// </summary>
        private Dictionary<long, StateBehaviour> dicGameEntity = new Dictionary<long, StateBehaviour>();
        private long _counter;

        public long Counter
        {
            get
            {
                return _counter;
            }
        }

        private Transform TransParent;

        public StateBehaviour CreateEntity(EntityData.CCS _ccs)
        {
            if (_ccs != null)
            {
                var sb = FindSB(_ccs.ObjIndex);
                if (sb == null)
                {
                    sb = Creater.CreateNewSB(_ccs);
                    #region Entity下的层级
                    sb.transform.SetParent(GetParent());
                    // Registration comes before Init, so FindSB already returns the entity while
                    // Init runs.
                    dicGameEntity.Add(_ccs.ObjIndex, sb);
                    #endregion
                    sb.Init(_ccs);

                    // Indices set by hand leave the counter alone unless they equal its current
                    // value.
                    if (_counter == _ccs.ObjIndex)
                    {//角色手动设置objindex，不会自动叠住
                        CounterAdd();
                    }

                    EventManager.Instance.SendEvent((int)GameMain.EVENT_TYPE.CREATE_PLAYER_FINISHED, _ccs.ObjIndex);
                }
                else
                {
                    sb.ChangeCCS(_ccs);
                }

                // If the raycast misses, this call does not move the entity and nothing is logged.
                if (_ccs.ObjType != EntityData.CCS.OBJType.Character)
                {
                    Vector3 t_Pos = _ccs.GetPostion();
                    if (TryGetMapPostion(ref t_Pos, false))
                    {
                        sb.SetTransform(t_Pos, _ccs.GetRotateY());
                    }
                }

                return sb;
            }

            return null;
        }

        public void DeleteEntity(long _sbObjindex)
        {
            DeleteEntity(FindSB(_sbObjindex));
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so _sb.CCS can still be read for the event.
        /// </summary>
        public void DeleteEntity(StateBehaviour _sb)
        {
            if (_sb != null)
            {
                dicGameEntity.Remove(_sb.CCS.ObjIndex);
                GameObject.Destroy(_sb.gameObject);

                EventManager.Instance.SendEvent(1001, _sb.CCS.ObjIndex);
            }
        }

        public StateBehaviour FindSB(long _objindex)
        {
            StateBehaviour t_sb = null;
            dicGameEntity.TryGetValue(_objindex, out t_sb);
            return t_sb;
        }

        public List<StateBehaviour> GetSBAll()
        {
            // Returns a copy, so callers can delete entities while looping over it.
            return new List<StateBehaviour>(dicGameEntity.Values);
        }

        private Transform GetParent()
        {
            if (TransParent == null)
            {
                TransParent = new GameObject("EntityManager").transform;
                GameObject.DontDestroyOnLoad(TransParent.gameObject);
            }
            return TransParent;
        }

        /// <summary>
        /// Skips indices already in use. For example, counter 5 with 6 and 7 registered goes 6, 7,
        /// then stops at 8.
        /// </summary>
        private void CounterAdd()
        {
            _counter++;
            if (dicGameEntity.ContainsKey(_counter))
            {
                CounterAdd();
            }
        }

        RaycastHit tryHit = new RaycastHit();

        /// <summary>
        /// Casts down from 1000 above the point for 2000 units, on the map layer only. On a hit,
        /// Postion becomes the hit point, so (10, 0, 5) casts from (10, 1000, 5). A point with
        /// negative x or z returns false unchanged, without logging.
        /// </summary>
        public bool TryGetMapPostion(ref Vector3 Postion, bool errorlog = true)
        {
            if (Postion.x >= 0 && Postion.z >= 0)
            {
                UnityEngine.Debug.DrawRay(Postion + new Vector3(0, 1000, 0), Vector3.down, Color.red, 2000);
                if (Physics.Raycast(Postion + new Vector3(0, 1000, 0), Vector3.down, out tryHit, 2000, 1 << Constant.Layer.MapLayerId))
                {
                    Postion = tryHit.point;
                    return true;
                }
                else
                {
                    if (errorlog)
                        Log.Assert("没有地面的地图区域：" + Postion);
                }
            }
            return false;
        }
    }
}
