/*
 * Drives a dropped item's world-space visuals. On creation it fixes the body model ID and wires
 * the collider trigger. Each body model change rebuilds the icon: the canvas is switched to world
 * space facing the main camera, the sprite is found in an atlas chosen from the item ID, and a
 * quality-dependent effect is attached under the animated child. Effect pool models are tracked in
 * EffectPMList so they can be returned to EffectManager when they are replaced or when the object
 * is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace WeltaVel
{
    public class StateDrop : StateBehaviour
    {
        private List<PoolModel> EffectPMList = new List<PoolModel>();
        public override float GetShadowScale()
        {
            return 0.4f;
        }

        protected override void OnCreat()
        {
            // Set before base.OnCreat, so the body model is already chosen when the base creation
            // runs.
            CCS.SetModelID(EntityData.CCS.ModelType.Body, 1);

            base.OnCreat();

            Coldr.SetTrigger(ColdrOnTriggerEnter);
        }

        protected override void OnDestroy()
        {
            // Tracked effects are returned to EffectManager before the base teardown runs.
            DeleteEffect();

            base.OnDestroy();
        }

        public override void OnChangeModel(EntityData.CCS.ModelType _modelType)
        {
            if (_modelType == EntityData.CCS.ModelType.Body)
            {
                ShowIcon(CCS.ObjID);
            }
        }

        void ShowIcon(int _iconID)
        {
            //Icon
            Canvas canvas = Body.gameObject.FindChild<Canvas>("Canvas");
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.worldCamera = Camera.main;

            GameObject AnimateObject = gameObject.FindChild("AnimateObject");
            AnimateObject.transform.localPosition = Vector3.up * 0.3f;
            AnimateObject.transform.localScale = Vector3.one * 0.8f;
            AnimateObject.GetOrAddComponent<TransformLookAtCamera>().SetCamera(canvas.worldCamera);

            Image Icon = Body.gameObject.FindChild<Image>("Icon");
            string str = _iconID.ToString();
            // The ID needs at least three digits, because the first three select the atlas. For
            // example, ID 12345 loads the atlas for "123" and then looks for a sprite named
            // "12345". Shorter IDs return early, so neither the sprite nor the effect is set.
            if (string.IsNullOrEmpty(str) || str.Length < 3)
            {
                return;
            }
            string subString = str.Substring(0, 3);
            UnityEngine.Object[] objs = MonoSingleton<LoadManager>.Instance.LoadSpriteAtlas(Utility.Asset.GetSpriteAsset(subString));
            Sprite iconSprite = null;
            for (int i = 0; i < objs.Length; ++i)
            {
                if (objs[i].name.Equals(_iconID.ToString()))
                {
                    iconSprite = (Sprite)objs[i];
                    break;
                }
            }
            // If no sprite matches, null is assigned and the previous sprite is cleared.
            Icon.sprite = iconSprite;
            Icon.SetNativeSize();
            ShowEffect(AnimateObject.transform);
        }

        public void ColdrOnTriggerEnter(Collider other)
        {
            int otherLayer = other.gameObject.layer;
            if (otherLayer != Constant.Layer.PlayerMainLayerId)
            {
                return;
            }
        }

        public void ShowEffect(Transform _parent)
        {
            // An effect from an earlier body change goes back first, so effects do not stack.
            DeleteEffect();
            int effid = 0;
            // Qualities 1 to 7 each pick an effect ID. Any other quality leaves effid at 0, and no
            // effect is played.
            switch (CCS.Quality)
            {
                case 1:
                    effid = 1164;
                    break;
                case 2:
                    effid = 1165;
                    break;
                case 3:
                    effid = 1166;
                    break;
                case 4:
                    effid = 1167;
                    break;
                case 5:
                    effid = 1169;
                    break;
                case 6:
                    effid = 1163;
                    break;
                case 7:
                    effid = 1168;
                    break;
            }
            if (effid != 0)
            {
                Singleton<EffectManager>.Instance.Play_InWorld(effid, this, 1f, this.Position, Quaternion.identity, delegate (PoolModel _pm)
                {
                    // The pool model is recorded before reparenting so DeleteEffect can return it.
                    // It is then pinned to _parent's origin, so it follows the animated child
                    // rather than staying at the spawn position.
                    EffectPMList.Add(_pm);
                    _pm.ModelGO.SetParent(_parent, new Vector3(0, 0, 0), Quaternion.identity, Vector3.one);
                });
            }
        }

        void DeleteEffect()
        {
            // Each tracked model is returned once and the list is emptied, so a second call does
            // nothing.
            for (int i = 0; i < EffectPMList.Count; ++i)
            {
                Singleton<EffectManager>.Instance.PushEffect(EffectPMList[i]);
            }
            EffectPMList.Clear();
        }
    }

}
