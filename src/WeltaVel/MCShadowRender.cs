/*
 * Collects the mesh and skinned mesh renderers below this object that should cast shadows, leaving
 * out those in IgnoreShadow. The list is built on the first GetShadowRenders call and returned
 * as-is afterwards, so renderers added later never appear. If any IgnoreShadow entry is not a
 * descendant, matching switches from transform identity to transform name for every renderer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeltaVel
{
    [DisallowMultipleComponent]
    public class MCShadowRender : MonoBehaviour
    {
        public List<Transform> IgnoreShadow = null;

        private List<Renderer> mShadowRenders = new List<Renderer>();

        private bool isInit;

        public List<Renderer> GetShadowRenders()
        {
            if (!isInit)
            {
                // The flag is set before building, so later calls return this list even if it came
                // out empty.
                isInit = true;

                bool FindByName = false;
                if (IgnoreShadow != null && IgnoreShadow.Count > 0)
                {
                    for (int ignore = 0; ignore < IgnoreShadow.Count; ignore++)
                    {
                        // One stray entry switches all matching to names, and each stray entry is
                        // logged.
                        if (!IsMyChild(IgnoreShadow[ignore].transform))
                        {
                            UnityEngine.Debug.LogError(name + "忽略的影子(" + IgnoreShadow[ignore].transform.name + ")，不是自己的子集");

                            FindByName = true;
                        }
                    }
                }

                Renderer[] t_MeshRenders;
                t_MeshRenders = GetComponentsInChildren<MeshRenderer>();
                // Mesh renderers are added before skinned ones, so the list keeps that order.
                InitRender(t_MeshRenders, FindByName);
                t_MeshRenders = GetComponentsInChildren<SkinnedMeshRenderer>();
                InitRender(t_MeshRenders, FindByName);
            }

            return mShadowRenders;
        }

        private void InitRender(Renderer[] MeshRenders, bool FindByName)
        {
            for (int i = 0; i < MeshRenders.Length; i++)
            {
                bool ignore = false;
                if (FindByName)
                {
                    // Names the renderer that is matched by name.
                    UnityEngine.Debug.LogError("因为" + name + "忽略的影子(" + MeshRenders[i].transform.name + ")不是自己的子集，所以用名字查找。请美术尽快修改!");
                    for (int ignore_i = 0; ignore_i < IgnoreShadow.Count; ignore_i++)
                    {
                        // Name matching also drops any renderer that only shares a name with an
                        // ignored transform.
                        if (IgnoreShadow[ignore_i].transform.name == MeshRenders[i].transform.name)
                        {
                            ignore = true;
                            break;
                        }
                    }
                }
                else if (IgnoreShadow.Contains(MeshRenders[i].transform))
                {
                    ignore = true;
                }

                if (!ignore)
                {
                    mShadowRenders.Add(MeshRenders[i]);
                }
            }
        }

        /// <summary>
        /// Walks up the parent chain, so descendants at any depth count. This object itself, or a
        /// null transform, does not.
        /// </summary>
        private bool IsMyChild(Transform _child)
        {
            if (_child != null && _child.parent != null)
            {
                if (_child.parent == transform)
                {
                    return true;
                }
                return IsMyChild(_child.parent);
            }
            return false;
        }
    }
}
