// Small replacement for the FairyGUI library: UIPanel, the component that shows a package component
// on a GameObject (the bag scene's main view, the HP bars over units).
using UnityEngine;

namespace FairyGUI
{
    public class Container
    {
        public Camera renderCamera;
    }

    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public Container container = new Container();
        GComponent _ui;

        public UIPanel() { UIHost.panels.Add(this); }

        /// <summary>Built by CreateUI, or on first read / in Start once both names are set.</summary>
        public GComponent ui
        {
            get
            {
                if (_ui == null && !string.IsNullOrEmpty(packageName) && !string.IsNullOrEmpty(componentName)) CreateUI();
                return _ui;
            }
        }

        /// <summary>Builds the component anew; the package is added from FUI/&lt;packageName&gt; if needed.</summary>
        public void CreateUI()
        {
            if (_ui != null) { _ui.Dispose(); _ui = null; }
            if (UIPackage.GetByName(packageName) == null) UIPackage.AddPackage("FUI/" + packageName);
            GObject obj = UIPackage.CreateObject(packageName, componentName);
            if (obj == null) Debug.LogError("UIPanel: no component " + componentName + " in package " + packageName);
            _ui = obj?.asCom;
        }

        void Start()
        {
            if (_ui == null) { GComponent unused = ui; }
        }

        void OnDestroy()
        {
            if (_ui != null) _ui.Dispose();
            _ui = null;
            UIHost.panels.Remove(this);
        }

        internal GComponent builtUI { get { return _ui; } }
    }
}
