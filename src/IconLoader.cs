/*
 * MyGLoader routes external image loads through IconManager and forwards success or failure to
 * GLoader's handlers, and LoadItem pairs a url with both callbacks.
 */
using UnityEngine;
using FairyGUI;

class LoadItem
{
    public string url;
    public LoadCompleteCallback onSuccess;
    public LoadErrorCallback onFail;
}

public class MyGLoader : GLoader
{
    protected override void LoadExternal()
    {
        IconManager.inst.LoadIcon(url,new LoadCompleteCallback(OnLoadSuccess),new LoadErrorCallback(OnLoadFail));
    }

    protected override void FreeExternal(NTexture texture)
    {
        // Releases this loader's hold by lowering the texture's reference count.
        texture.refCount--;
    }

    void OnLoadSuccess(NTexture texture)
    {
        // Skips applying the texture when url is empty at callback time.
        if (string.IsNullOrEmpty(url))
            return;

        onExternalLoadSuccess(texture);
    }

    void OnLoadFail(string error)
    {
        Debug.Log("load " + url + " failed: " + error);

        onExternalLoadFailed();
    }
}
