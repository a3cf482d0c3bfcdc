/*
 * Keeps one FairyGUI health bar per qualifying entity, keyed by the entity's object index. OnInit
 * loads the Playerbar package and subscribes to three events. A creation event builds a bar and
 * stores it, a damage event passes two values to the stored bar, and the death event destroys the
 * bar and unregisters it. A bar is built only if EntityManager already knows the entity when the
 * creation event arrives.
 */
using WeltaVel;
using static EntityData;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace GameMain
{
    public class HudManager:Singleton<HudManager>
    {
        /// <summary>
        /// Entries are added in CreatHud and removed in DeleteHud.
        /// </summary>
        private Dictionary<long, HudItem> AllHudDic = new Dictionary<long, HudItem>();
        public void Init()
        {

        }
        public override void OnInit()
        {
            base.OnInit();
            UIPackage.AddPackage("FUI/Playerbar");

            EventManager.Instance.RegisterListener(1, SubHp);
            EventManager.Instance.RegisterListener(1100, CreatHud);
            EventManager.Instance.RegisterListener((int)Enum_EvtModel.OnSBDead, DeleteHud);
        }

        public void PlusHp()
        {

        }

        public void SubHp(params object[] dataArray)
        {
            // Index 0 must be boxed as a long, because unboxing a boxed int throws. Entities
            // without a bar are ignored.
            HudItem hud=FindHud((long)dataArray[0]);
            if(hud!=null)
            {
                hud.HudChange((int)dataArray[1], (int)dataArray[2]);
            }
        }

        private HudItem FindHud(long objindex)
        {
            HudItem hud;
            // When the key is missing, TryGetValue leaves hud as null, so callers must check for
            // null.
            AllHudDic.TryGetValue(objindex, out hud);
            return hud;
        }

        private void CreatHud(params object[] dataArray)
        {
            // Only Body model events make bars, and only for Xian or AIMonster entities.
            if((EntityData.CCS.ModelType)dataArray[1]!=EntityData.CCS.ModelType.Body)
            {
                return;
            }
            long objindex = (long)dataArray[0];
            StateBehaviour sb = Singleton<EntityManager>.Instance.FindSB(objindex);
            if(sb==null)
            {
                return;
            }
            if(sb.CCS.ObjType != EntityData.CCS.OBJType.Xian&& sb.CCS.ObjType != EntityData.CCS.OBJType.AIMonster)
            {
                return;
            }
            GameObject tempObj = new UnityEngine.GameObject() { name = "Hud" };
            HudItem hud = tempObj.AddComponent<HudItem>();
            UIPanel UIHpProcess = tempObj.AddComponent<UIPanel>();
            UIHpProcess.packageName = "Playerbar";
            // The player's own entity gets the Playerbar component, and every other entity gets
            // Monsterbar.
            UIHpProcess.componentName = MonoSingleton<CtrlPlayer>.Instance.IsPlayerObjIndex(sb.CCS.ObjIndex)? "Playerbar" : "Monsterbar";
            UIHpProcess.container.renderCamera = MonoSingleton<CtrlPlayer>.Instance.CPCamera.GetCamera();
            UIHpProcess.CreateUI();
            // Dictionary.Add throws if the key is already present, so a second creation event for
            // the same index stops here, before hud.Init runs.
            AllHudDic.Add(objindex, hud);
            hud.Init(sb, UIHpProcess);
        }

        private void DeleteHud(params object[] dataArray)
        {
            StateBehaviour sb = Singleton<EntityManager>.Instance.FindSB((long)dataArray[0]);
            if(sb==null)
            {
                return;
            }
            // Box and Drop entities keep any dictionary entry, and an entity unknown to
            // EntityManager returns before anything is removed.
            if(sb.CCS.ObjType==EntityData.CCS.OBJType.Box || sb.CCS.ObjType == EntityData.CCS.OBJType.Drop)
            {
                return;
            }
            FindHud((long)dataArray[0])?.DestoryHud();
            AllHudDic.Remove(sb.CCS.ObjIndex);
        }
    }
}
