/*
 * Static helpers that turn a bare asset name into a load path by placing it in a fixed
 * folder-and-extension template through Utility.Text.Format. Each method fixes its own extension,
 * so callers pass names without one. Most paths start at Assets/GameMain, but the FUI package and
 * data table paths are relative and lack that prefix, and the FUI package path carries no
 * extension at all.
 */
using WeltaVel;

namespace GameMain
{
    /// <summary>
    /// 资源工具类。
    /// </summary>
    public static class AssetUtility
    {
        /// <summary>
        /// fromBytes picks the extension: GetConfigAsset("Item", true) gives
        /// "Assets/GameMain/Configs/Item.bytes", and false gives the ".txt" variant.
        /// </summary>
        public static string GetConfigAsset(string assetName, bool fromBytes)
        {
            return Utility.Text.Format("Assets/GameMain/Configs/{0}.{1}", assetName, fromBytes ? "bytes" : "txt");
        }
        public static string GetFUIPackageAsset(string _packageName)
        {
            return Utility.Text.Format("FUI/{0}", _packageName);
        }

        /// <summary>
        /// The texture file name is the package name itself, so a package "Main" maps to
        /// "Assets/GameMain/FUITexture/Main.png".
        /// </summary>
        public static string GetFUITextureAsset(string _packageName)
        {
            return Utility.Text.Format("Assets/GameMain/FUITexture/{0}.png", _packageName);
        }        
        /// <summary>
        /// Same bytes/txt switch as GetConfigAsset, but rooted at the relative "DataTables/" folder
        /// rather than under Assets/GameMain.
        /// </summary>
        public static string GetDataTableAsset(string assetName, bool fromBytes)
        {
            return Utility.Text.Format("DataTables/{0}.{1}", assetName, fromBytes ? "bytes" : "txt");
        }

        /// <summary>
        /// 获取字体资源路径。
        /// </summary>
        /// <param name="assetName">资源名称。</param>
        /// <returns>字体资源路径。</returns>
        public static string GetFontAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/Fonts/{0}.ttf", assetName);
        }

        public static string GetSceneAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/Scenes/{0}.unity", assetName);
        }

        public static string GetMusicAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/Music/{0}.mp3", assetName);
        }
        public static string GetSoundAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/Sounds/{0}.wav", assetName);
        }
        public static string GetEntityAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/Entities/{0}.prefab", assetName);
        }

        public static string GetUIFormAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/UI/UIForms/{0}.prefab", assetName);
        }
        public static string GetUISoundAsset(string assetName)
        {
            return Utility.Text.Format("Assets/GameMain/UI/UISounds/{0}.wav", assetName);
        }

    }
}
