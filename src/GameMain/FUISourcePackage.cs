/*
 * Adapts a package name to FairyGUI's IUISource. Load registers the package through
 * FUIManager.AddPackage, marks the source as loaded and calls the callback at once, so loading
 * finishes before Load returns.
 */
using WeltaVel;
using FairyGUI;

namespace GameMain
{
    public class FUISourcePackage : IUISource
    {
        public string fileName { get; set; }
        public bool loaded { get; set; }

        public FUISourcePackage(string _fileName)
        {
            fileName = _fileName;
            loaded = false;
        }

        public void Load(UILoadCallback _callback)
        {
            MonoSingleton<FUIManager>.Instance.AddPackage(fileName);
            loaded = true;
            if (_callback != null)
            {
                _callback();
            }
        }
    }
}
