/*
 * Loads and holds the visible model of one StateBehaviour. Body and weapon models are taken from
 * the model pool by the IDs that SB.CCS reports, parented under this transform, and placed against
 * anchor nodes that other code looks up through the Parts enum. Init must run first, since the
 * loading and anchor code reads SB; it creates the ETop and ECenter anchors, then shows the model,
 * which runs ChangeModel. A loaded body hands its collider to SB.Coldr, refreshes the anchors from
 * its own child nodes and rebinds the weapon. Shadow renderers of loaded models are gathered into
 * one list, and a shadow effect is spawned under SB.
 */
using static EntityData.CCS;
using System.Collections.Generic;
using UnityEngine;
namespace WeltaVel
{
    /// <summary>
    /// 模型部分，分上下和部位
    /// </summary>
    public class PartBody : MonoBehaviour
    {
        /// <summary>
        /// Owner set by Init; its CCS supplies the model IDs, Zoom and radius, and its Coldr and
        /// Anim receive each loaded body.
        /// </summary>
        private StateBehaviour SB;

        /// <summary>
        /// 相机瞄准的点
        /// </summary>
        Transform CameraLookAt;

        /// <summary>
        /// 这里各种部位节点列表
        /// </summary>
        public GameObject ETop;
        public GameObject ECenter;
        /// <summary>
        /// Tou through Wuqi_L are filled by UpdateBodyPoints from children of SB with matching
        /// lowercase names; Tou falls back to ETop and the rest to ECenter when the node is
        /// missing.
        /// </summary>
        public GameObject Tou;
        public GameObject Xiong;
        public GameObject Bei;
        public GameObject Kua;
        public GameObject Shou_R;
        public GameObject Shou_L;
        public GameObject Wuqi_R;
        public GameObject Wuqi_L;

        /// <summary>
        /// Extra nodes come from UpdateBodyPoints as well, falling back to ECenter.
        /// </summary>
        public GameObject Extra0;
        public GameObject Extra1;
        public GameObject Extra2;
        public GameObject Extra3;
        public GameObject Extra4;

        /// <summary>
        /// Create nodes are set only through AddCreateParts, so they stay null until then and
        /// GetBodyPartGO can return null for them.
        /// </summary>
        public GameObject Create0;
        public GameObject Create1;
        public GameObject Create2;
        public GameObject Create3;
        public GameObject Create4;

        /// <summary>
        /// 当前状态A：是否正在显示身体模型
        /// </summary>
        private bool IsShow;
        /// <summary>
        /// 当前状态B：当前身体模型列表
        /// </summary>
        Dictionary<ModelType, PoolModel> dicCurrentModel = new Dictionary<ModelType, PoolModel>();
        /// <summary>
        /// 当前状态C：当前身体模型ID列表
        /// </summary>
        Dictionary<ModelType, int> dicCurrentModelID = new Dictionary<ModelType, int>();

        /// <summary>
        /// Renderers that cast this model's shadow, collected from the MCShadowRender of each
        /// loaded body and weapon and removed when that model is pushed back to the pool; GetRender
        /// hands out this live list.
        /// </summary>
        private List<Renderer> ShadowRender = new List<Renderer>();
        /// <summary>
        /// Shadow effect object, created once by ShowShadow and afterwards only switched on and
        /// off.
        /// </summary>
        private GameObject ShadowGO = null;

        /// <summary>
        /// UpdateBody runs before SetShowModel so that ETop and ECenter already exist when the
        /// first body load re-reads the anchors and binds the weapon.
        /// </summary>
        public void Init(StateBehaviour _sb)
        {
            SB = _sb;
            transform.SetParent(SB.transform, 0);
            transform.SetLayer(SB.gameObject.layer);

            //创建身体
            UpdateBody();

            //显示身体模型
            SetShowModel(true);
        }

        /// <summary>
        /// 是否显示模型
        /// </summary>
        /// <returns></returns>
        public bool IsShowModel()
        {
            return IsShow;
        }

        /// <summary>
        /// 销毁模型，但不销毁这里节点
        /// </summary>
        public void DestroyModel()
        {
            PushModel(ModelType.Weapon);
            PushModel(ModelType.Body);
        }

        /// <summary>
        /// 获取模型物体
        /// </summary>
        /// <param name="_modelType"></param>
        /// <returns></returns>
        public GameObject GetModelGO(ModelType _modelType)
        {
            // Entries are added only inside the pool callbacks, so a model whose ID was requested
            // but is still loading has no entry here yet.
            dicCurrentModel.TryGetValue(_modelType, out var _pm);
            return _pm.ModelGO;
        }

        /// <summary>
        /// 设置是否显示
        /// </summary>
        /// <param name="_show"></param>
        public void SetShowModel(bool _show)
        {
            // Only a change of state does anything. Hiding deactivates the held models but keeps
            // them, so showing again reuses them and ChangeModel loads only the IDs that changed
            // in the meantime.
            if (IsShow != _show)
            {
                IsShow = _show;
                if (IsShow)
                {
                    ChangeModel();
                }

                // PushModel removes its entry, so this loop only reaches models still held.
                foreach (var _pm in dicCurrentModel.Values)
                {
                    _pm.ModelGO.SetActive(IsShow);
                }
                ShowShadow(_show);
            }
        }

        /// <summary>
        /// 改变模型
        /// </summary>
        public void ChangeModel()
        {
            // The whole part is scaled by Zoom, which is why the anchor heights in this part use
            // the unscaled collider height (GetHight(true)).
            transform.localScale = Vector3.one * SB.CCS.Zoom;

            // Each type's new ID is compared with the last one requested, and a type never seen
            // reads as 0. Example: Body 1001 with no entry yet gives OldModelID 0, so
            // UpdateModelBody(1001) runs; Body 0 with no entry loads nothing.
            foreach (KeyValuePair<ModelType, int> Item in SB.CCS.GetModelIDAll())
            {
                dicCurrentModelID.TryGetValue(Item.Key, out var OldModelID);
                int _modelID = Item.Value;

                if (_modelID != OldModelID)
                {
                    switch (Item.Key)
                    {
                        case ModelType.Body:
                            UpdateModelBody(_modelID);
                            break;
                        case ModelType.Weapon:
                            UpdateMoldeWeapon(_modelID);
                            break;
                    }
                    // The ID is stored as soon as the load is requested, before the pool callback
                    // runs, so a second ChangeModel with the same IDs does not request the same
                    // model again. Types other than Body and Weapon only have their ID stored.
                    dicCurrentModelID[Item.Key] = _modelID;
                }
            }
        }

        /// <summary>
        /// 修改身体模型
        /// </summary>
        /// <param name="_modelID"></param>
        private void UpdateModelBody(int _modelID)
        {
            //先解绑武器
            UnBindWeapon();

            // The weapon was moved off the old body first, so that pushing that body back to the
            // pool does not carry the weapon with it. An ID of 0 means no body at all.
            if (_modelID != 0)
            {
                // The old body is pushed only inside the callback, so it stays in place until the
                // new one is ready.
                PoolFactory<ModelPoolFactory>.Instance.PopAsync(_modelID.ToString(), (_pm) =>
                {
                    PushModel(ModelType.Body);

                    dicCurrentModelID[ModelType.Body] = _modelID;
                    dicCurrentModel[ModelType.Body] = _pm;
                    if (_pm.ModelGO != null)
                    {
                        _pm.ModelGO.SetLayer(gameObject.layer, true);
                        _pm.ModelGO.SetParent(transform);
                        _pm.ModelGO.SetActive(IsShow);

                        // The model's own Collider is handed to the collider part, which builds a
                        // Zoom-scaled copy on itself and destroys the model's one; with no
                        // collider, a default capsule is built.
                        SB.Coldr.SetCollider(_pm.ModelGO.GetComponent<Collider>());

                        // Order matters: UpdateBody moves ETop and ECenter to the new collider
                        // height, UpdateBodyPoints then finds the bind nodes inside the new model,
                        // and only after that can BindWeapon place the weapon on them.
                        UpdateBody();
                        UpdateBodyPoints();

                        SB.Anim.SetAnimBody(_pm.ModelGO);
                        ChangeRender(_pm.ModelGO.GetComponent<MCShadowRender>(), true);

                        //绑定武器
                        BindWeapon();
                    }

                    // SB is notified and event 1100 is sent even when the pooled model has no
                    // GameObject.
                    SB.OnChangeModel(ModelType.Body);
                    Singleton<EventManager>.Instance.SendEvent(1100, SB.CCS.ObjIndex, ModelType.Body);

                    return;
                }, true);
            }
            else
            {
                PushModel(ModelType.Body);
                // The points fall back to this part, so the weapon is not bound to the pooled body.
                UpdateBodyPoints();
            }

            // This runs right after the load is requested, so the weapon that UnBindWeapon hid is
            // reattached to the anchors current at that moment; the callback binds it again to the
            // new body's nodes.
            BindWeapon();
        }

        /// <summary>
        /// 替换武器模型
        /// </summary>
        /// <param name="_modelID"></param>
        private void UpdateMoldeWeapon(int _modelID)
        {
            // Same pattern as the body: the old weapon stays until the callback pushes it, and an
            // ID of 0 pushes it at once.
            if (_modelID != 0)
            {
                PoolFactory<ModelPoolFactory>.Instance.PopAsync(_modelID.ToString(), (_pm) =>
                {
                    PushModel(ModelType.Weapon);

                    dicCurrentModelID[ModelType.Weapon] = _modelID;
                    dicCurrentModel[ModelType.Weapon] = _pm;
                    if (_pm.ModelGO != null)
                    {
                        _pm.ModelGO.SetLayer(gameObject.layer, true);

                        // BindWeapon parents the new weapon onto the bind node that SB picks and
                        // sets it active to match IsShow.
                        BindWeapon();

                        SB.Anim.SetAnimWeapon(_pm.ModelGO);

                        ChangeRender(_pm.ModelGO.GetComponent<MCShadowRender>(), true);
                    }

                    SB.OnChangeModel(ModelType.Weapon);
                    Singleton<EventManager>.Instance.SendEvent(1100, SB.CCS.ObjIndex, ModelType.Weapon);
                }, true);
            }
            else
            {
                PushModel(ModelType.Weapon);
            }
        }

        /// <summary>
        /// 绑定武器位置
        /// </summary>
        private void BindWeapon()
        {
            // Does nothing until a weapon is held. When the node that SB.GetBindPart names is
            // null, an assert is logged with the current body ID and ECenter is used instead.
            if (dicCurrentModel.TryGetValue(ModelType.Weapon, out var _pm))
            {
                _pm.ModelGO.SetActive(IsShow);

                PartBody.Parts _parts = SB.GetBindPart(ModelType.Weapon);

                var _form = GetBodyPartGO(_parts);
                if (_form == null)
                {
                    Log.Assert(Utility.Text.Format("武器绑点缺失：{0}模型没有{1}绑点！", dicCurrentModelID[ModelType.Body].ToString(), _parts.ToString()));
                    _form = GetBodyPartGO(PartBody.Parts.ECenter);
                }

                _pm.ModelGO.SetParent(_form.transform);
            }
        }

        /// <summary>
        /// 解绑武器
        /// </summary>
        private void UnBindWeapon()
        {
            // Parks the weapon, hidden, directly under this transform, detaching it from any node
            // of the body that is about to be replaced.
            if (dicCurrentModel.TryGetValue(ModelType.Weapon, out var _pm))
            {
                _pm.ModelGO.SetActive(false);
                _pm.ModelGO.SetParent(transform);
            }
        }

        public List<Renderer> GetRender()
        {
            // Callers get the live list while shown and null while hidden.
            if (IsShow)
            {
                return ShadowRender;
            }
            return null;
        }

        void ChangeRender(MCShadowRender _shadowRender, bool _add)
        {
            // Models without MCShadowRender cast no shadow.
            if (_shadowRender == null)
                return;
            // Adding skips renderers that are already listed, so the list holds each renderer
            // once; removing drops every renderer of the model.
            foreach (Renderer _renderer in _shadowRender.GetShadowRenders())
            {
                if (!_add)
                    ShadowRender.Remove(_renderer);
                else if (!ShadowRender.Contains(_renderer))
                    ShadowRender.Add(_renderer);
            }
        }

        private void ShowShadow(bool _show)
        {
            // The effect is requested only while no shadow exists and the owner's shadow scale is
            // positive; once it exists, later calls only toggle it.
            if (ShadowGO == null && SB.GetShadowScale() > 0)
            {
                // The effect object is parented to SB rather than to this part, so the part's Zoom
                // scale does not apply to it.
                Singleton<EffectManager>.Instance.Play_InBody(110000006, SB, SB, 1, (_pm) =>
                {
                    if (_pm != null && _pm.ModelGO != null)
                    {
                        ShadowGO = _pm.ModelGO;
                        ShadowGO.SetParent(SB.transform);
                        // Example: a radius of 0.5 gives a diameter of 1, and a shadow scale of 1.2
                        // gives a local scale of 1.2; the diameter includes Zoom, as the owner is
                        // not scaled by it.
                        ShadowGO.transform.localScale = Vector3.one * SB.Coldr.GetDiameter(false) * SB.GetShadowScale();
                    }
                }
                );
            }
            else
            {
                if (ShadowGO != null)
                {
                    ShadowGO.gameObject.SetActive(_show);
                }
            }
        }

        /// <summary>
        /// 更新身体点
        /// </summary>
        private void UpdateBody()
        {
            // ETop and ECenter are created on first use and then reused, and their heights follow
            // the current collider height. Example: a height of 1.8 puts ETop at y 1.8 and ECenter
            // at 1.8 × 0.7 = 1.26, which this part's Zoom scale then enlarges.
            if (ETop == null)
            {
                ETop = new GameObject("ETop");
                ETop.SetParent(transform);
                ETop.SetLayer(gameObject.layer);
            }
            ETop.transform.localPosition = new Vector3(0, SB.Coldr.GetHight(true), 0);

            if (ECenter == null)
            {
                ECenter = new GameObject("ECenter");
                ECenter.SetParent(transform);
                ECenter.SetLayer(gameObject.layer);
            }
            ECenter.transform.localPosition = new Vector3(0, SB.Coldr.GetHight(true) * 0.7f, 0);

            //更新看点
            UpdateCameraLookatPosition();
        }

        /// <summary>
        /// 更新身体点
        /// </summary>
        private void UpdateBodyPoints()
        {
            if (SB == null)
            {
                return;
            }

            // Names are looked up with FindChild on SB's object; when a name is not found, the
            // field falls back to ETop or ECenter.
            Tou = GetFindOrNull("tou", ETop);

            Xiong = GetFindOrNull("xiong", ECenter);
            Bei = GetFindOrNull("bei", ECenter);
            Kua = GetFindOrNull("kua", ECenter);

            Shou_R = GetFindOrNull("shou_r", ECenter);
            Shou_L = GetFindOrNull("shou_l", ECenter);
            Wuqi_R = GetFindOrNull("wuqi_r", ECenter);
            Wuqi_L = GetFindOrNull("wuqi_l", ECenter);

            Extra0 = GetFindOrNull("extra0", ECenter);
            Extra1 = GetFindOrNull("extra1", ECenter);
            Extra2 = GetFindOrNull("extra2", ECenter);
            Extra3 = GetFindOrNull("extra3", ECenter);
            Extra4 = GetFindOrNull("extra4", ECenter);
        }

        /// <summary>
        /// The node is created on the first call, and every call moves it to the current centre
        /// height, so it follows body changes.
        /// </summary>
        public Transform GetCameraLookat()
        {
            if (CameraLookAt == null)
            {
                CameraLookAt = new GameObject("CameraLookAt").transform;
                CameraLookAt.SetParent(transform);
                CameraLookAt.SetLayer(gameObject.layer);
            }

            //更新看点
            UpdateCameraLookatPosition();

            return CameraLookAt;
        }

        /// <summary>
        /// Values fall into ranges: 0 to 2 for this part and its anchors, 11 to 18 for body nodes,
        /// 21 to 25 for Extra nodes and 31 to 35 for Create nodes. EBottom has no field;
        /// GetBodyPartGO maps it to this part's own GameObject.
        /// </summary>
        public enum Parts
        {
            EBottom = 0,
            ETop,
            ECenter = 2,
            Tou = 11,
            Xiong,
            Bei,
            Kua,
            Shou_L,
            Shou_R,
            Wuqi_L,
            Wuqi_R,
            Extra0 = 21,
            Extra1,
            Extra2,
            Extra3,
            Extra4,
            Create0 = 31,
            Create1,
            Create2,
            Create3,
            Create4,
        }

        /// <summary>
        /// Only Create0 to Create4 are stored. For any other value, the layer of _trans is still
        /// set and its scale reset, but no reference is kept. The object is not parented here, and
        /// a unit local scale leaves it with its parent's scale.
        /// </summary>
        public void AddCreateParts(Parts _parts, GameObject _trans)
        {
            switch (_parts)
            {
                case Parts.Create0:
                    Create0 = _trans;
                    break;
                case Parts.Create1:
                    Create1 = _trans;
                    break;
                case Parts.Create2:
                    Create2 = _trans;
                    break;
                case Parts.Create3:
                    Create3 = _trans;
                    break;
                case Parts.Create4:
                    Create4 = _trans;
                    break;
            }

            _trans.SetLayer(gameObject.layer);
            _trans.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Uses the same 0.7 factor as ECenter, so the camera aims at the body centre; does nothing
        /// until GetCameraLookat has created the node.
        /// </summary>
        private void UpdateCameraLookatPosition()
        {
            if (CameraLookAt != null)
            {
                CameraLookAt.transform.localPosition = new Vector3(0, SB.Coldr.GetHight(true) * 0.7f, 0);
            }
        }

        /// <summary>
        /// Returns _default when SB has no child of that name, so an anchor field points at ETop or
        /// ECenter whenever the model lacks the node.
        /// </summary>
        private GameObject GetFindOrNull(string _name, GameObject _default)
        {
            GameObject _go = SB.gameObject.FindChild(_name);
            if (_go == null)
            {
                _go = _default;
            }
            return _go;
        }

        public Transform GetBodyPartTrans(Parts _parts)
        {
            GameObject _go = GetBodyPartGO(_parts);
            if (_go != null)
            {
                return _go.transform;
            }
            return null;
        }

        /// <summary>
        /// A field returned here can be null, for example a Create node that has not been added;
        /// EBottom and any value not listed return this part's own GameObject.
        /// </summary>
        public GameObject GetBodyPartGO(Parts _parts)
        {
            switch (_parts)
            {
                case Parts.ETop:
                    return ETop;
                case Parts.ECenter:
                    return ECenter;
                case Parts.Tou:
                    return Tou;
                case Parts.Xiong:
                    return Xiong;
                case Parts.Bei:
                    return Bei;
                case Parts.Kua:
                    return Kua;
                case Parts.Shou_L:
                    return Shou_L;
                case Parts.Shou_R:
                    return Shou_R;
                case Parts.Wuqi_L:
                    return Wuqi_L;
                case Parts.Wuqi_R:
                    return Wuqi_R;
                case Parts.Extra0:
                    return Extra0;
                case Parts.Extra1:
                    return Extra1;
                case Parts.Extra2:
                    return Extra2;
                case Parts.Extra3:
                    return Extra3;
                case Parts.Extra4:
                    return Extra4;
                case Parts.Create0:
                    return Create0;
                case Parts.Create1:
                    return Create1;
                case Parts.Create2:
                    return Create2;
                case Parts.Create3:
                    return Create3;
                case Parts.Create4:
                    return Create4;
            }

            return gameObject;
        }

        /// <summary>
        /// Only an entry with a live ModelGO is released: its shadow renderers are removed from the
        /// list first, then the model goes back to the pool.
        /// </summary>
        private void PushModel(ModelType _type)
        {
            if (dicCurrentModel.TryGetValue(_type, out var _pm))
            {
                if (_pm.ModelGO != null)
                {
                    ChangeRender(_pm.ModelGO.GetComponent<MCShadowRender>(), false);

                    //回收淘汰的妆容
                    PoolFactory<ModelPoolFactory>.Instance.Push(_pm);

                    // The entry is removed, and the ID is reset to 0 so the next ChangeModel
                    // reloads that type.
                    dicCurrentModel.Remove(_type);

                    dicCurrentModelID[_type] = 0;
                }
            }
        }
    }
}
