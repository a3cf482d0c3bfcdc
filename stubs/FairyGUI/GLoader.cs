// Small replacement for the FairyGUI library: the loader (GLoader), its textures (NTexture) and the
// factory that picks the loader class (UIObjectFactory.SetLoaderExtension).
using System;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>A texture shared by loaders, with a count the game keeps itself.</summary>
    public class NTexture
    {
        public int refCount;
        public Texture nativeTexture { get; private set; }

        public NTexture(Texture texture) { nativeTexture = texture; }
    }

    /// <summary>Shows a package image (ui://package/item) or an external texture: any other url goes
    /// through LoadExternal, which a subclass may replace.</summary>
    public class GLoader : GObject
    {
        string _url;
        NTexture _texture;
        bool _external;
        internal bool loadFailed;

        public NTexture texture { get { return _texture; } }

        public string url
        {
            get { return _url; }
            set
            {
                if (_url == value) return;
                ClearContent();
                _url = value;
                if (string.IsNullOrEmpty(value)) return;
                if (value.StartsWith("ui://"))
                {
                    _texture = UIPackage.GetImageByURL(value);
                    loadFailed = _texture == null;
                }
                else
                    LoadExternal();
            }
        }

        public override string icon { get { return url; } set { url = value; } }

        void ClearContent()
        {
            if (_external && _texture != null) FreeExternal(_texture);
            _texture = null;
            _external = false;
            loadFailed = false;
        }

        /// <summary>Default: a Texture2D from Resources at the url.</summary>
        protected virtual void LoadExternal()
        {
            Texture2D tex = Resources.Load<Texture2D>(url);
            if (tex != null) onExternalLoadSuccess(new NTexture(tex));
            else onExternalLoadFailed();
        }

        protected virtual void FreeExternal(NTexture texture) { }

        protected void onExternalLoadSuccess(NTexture texture)
        {
            _texture = texture;
            _external = true;
            loadFailed = false;
        }

        protected void onExternalLoadFailed()
        {
            _texture = null;
            _external = false;
            loadFailed = true;
        }

        public override void Dispose()
        {
            ClearContent();
            base.Dispose();
        }
    }

    public static class UIObjectFactory
    {
        internal static Type loaderType = typeof(GLoader);

        /// <summary>Every loader built after this call is an instance of the given GLoader subclass.</summary>
        public static void SetLoaderExtension(Type type)
        {
            if (!typeof(GLoader).IsAssignableFrom(type)) throw new ArgumentException(type + " is not a GLoader");
            loaderType = type;
        }

        internal static GObject NewObject(string kind)
        {
            switch (kind)
            {
                case "component": return new GComponent();
                case "text": return new GTextField();
                case "button": return new GButton();
                case "progress": return new GProgressBar();
                case "list": return new GList();
                case "image": return new GImage();
                case "loader": return (GObject)Activator.CreateInstance(loaderType);
                default: throw new Exception("Unknown UI object kind '" + kind + "'");
            }
        }
    }
}
