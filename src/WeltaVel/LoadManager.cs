/*
 * Wraps Unity's Resources API for synchronous, asynchronous and load-all lookups by path, and logs
 * through Log.Assert when an asset is not found. The async path runs as a coroutine on this
 * MonoSingleton, so the component's GameObject must stay active while a load is pending.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WeltaVel
{
    public class LoadManager : MonoSingleton<LoadManager>
    {
        public override void OnInit()
        {
            base.OnInit();
            // Hides the object from the Hierarchy window only; it still exists and can run
            // coroutines.
            gameObject.hideFlags = HideFlags.HideInHierarchy;
        }

        public UnityEngine.Object[] LoadSpriteAtlas(string atlasName)
        {
            // Returns every asset stored at that Resources path, for example all sprites sliced
            // from one texture; callers search the array by name.
            return Resources.LoadAll(atlasName);
        }

        #region Non Packing
        public T Load<T>(string _fullName) where T : UnityEngine.Object
        {
            return Load<T>(_fullName, false);
        }

        T Load<T>(string _fullName, bool isPacking) where T : UnityEngine.Object
        {
            UnityEngine.Object asset = null;

            if (!isPacking)
            {
                asset = Resources.Load<T>(_fullName);
            }

            // A path that does not resolve yields null. The failure is logged and null is
            // returned, so callers must check the result.
            if (asset == null)
            {
                Log.Assert(Utility.Text.Format("资源加载失败 [fullName = {0}]", _fullName));
            }

            if (asset != null)
            {
                return (T)asset;
            }
            return null;
        }

        #endregion



        #region Async
        public void LoadAsync<T>(string _fullPath, Action<T> _callback) where T : UnityEngine.Object
        {
            StartCoroutine(LoadAsync<T>(_fullPath, false, _callback));
        }

        IEnumerator LoadAsync<T>(string _fullName, bool _isPacking, Action<T> _callback) where T : UnityEngine.Object
        {
            UnityEngine.Object asset = null;

            // With a null callback the coroutine ends at once without loading anything.
            if (_callback != null)
            {
                if (!_isPacking)
                {
                    ResourceRequest request = Resources.LoadAsync<T>(_fullName);
                    yield return request;
                    if (request.isDone)
                    {
                        asset = request.asset;
                    }
                    request = null;
                }

                if (asset != null)
                {
                    _callback((T)asset);
                    // UnloadUnusedAssets runs after the callback, so the caller has already had
                    // the chance to keep a reference to the new asset.
                    Resources.UnloadUnusedAssets();
                }
                else
                {
                    Log.Assert(Utility.Text.Format("资源异步加载失败 [fullName = {0}]", _fullName));
                    _callback(null);
                }
            }
        }
        #endregion
    }

}
