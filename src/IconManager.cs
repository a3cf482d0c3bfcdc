/*
 * A lazily created singleton that loads textures from Resources asynchronously, one request at a
 * time in call order, and keeps one NTexture per url. A url already cached is answered at once;
 * any other url joins a queue drained by a single coroutine. _started stops a second coroutine
 * from starting while one runs. Every success increments refCount before the callback is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

/// <summary>
/// 图标加载：按地址从 Resources 异步加载纹理，每个地址只保留一个 NTexture，请求按顺序排队
/// </summary>
public class IconManager : MonoBehaviour
{
	static IconManager _instance;
	public static IconManager inst
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("IconManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<IconManager>();
			}
			return _instance;
		}
	}

	Dictionary<string, NTexture> _items = new Dictionary<string, NTexture>();
	Queue<LoadItem> _queue = new Queue<LoadItem>();
	bool _started;

	public void LoadIcon(string url, LoadCompleteCallback onSuccess, LoadErrorCallback onFail)
	{
		NTexture texture;
		if (_items.TryGetValue(url, out texture))
		{
			texture.refCount++;
			onSuccess(texture);
			return;
		}

		LoadItem item = new LoadItem();
		item.url = url;
		item.onSuccess = onSuccess;
		item.onFail = onFail;
		_queue.Enqueue(item);
		if (!_started)
			StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		_started = true;
		while (_queue.Count > 0)
		{
			LoadItem item = _queue.Dequeue();
			NTexture texture;
			// 排队期间同一地址可能已经加载好
			if (!_items.TryGetValue(item.url, out texture))
			{
				ResourceRequest request = Resources.LoadAsync<Texture2D>(item.url);
				yield return request;
				Texture2D tex = request.asset as Texture2D;
				if (tex == null)
				{
					// Failures are not cached, so a later request for the same url tries to load
					// it again.
					item.onFail("no texture at Resources/" + item.url);
					continue;
				}
				texture = new NTexture(tex);
				_items[item.url] = texture;
			}
			texture.refCount++;
			item.onSuccess(texture);
		}
		_started = false;
	}
}
