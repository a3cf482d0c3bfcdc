using UnityEngine;
using XLua;

/// <summary>
/// 加载 纹理图 完成时的回调
/// </summary>
/// <param name="texture">已经加载的 纹理图 对象</param>
public delegate void LoadCompleteCallback(FairyGUI.NTexture texture);

/// <summary>
/// 加载失败时的回调
/// </summary>
/// <param name="error">错误信息</param>
public delegate void LoadErrorCallback(string error);
