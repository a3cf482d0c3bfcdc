/*
 * Creates, caches and shows FairyGUI windows by FUIID, and loads UI packages while counting how
 * often each package name is requested. ShowWindow turns the enum name into a GameMain type, gets
 * one instance per type through GetWindow, passes it the user data and opens it on GRoot as a
 * window or as a popup. AddPackage is the entry that FUISourcePackage calls when a window loads
 * the packages it depends on.
 */
using System;
using System.Collections.Generic;
using WeltaVel;
using FairyGUI;

namespace GameMain
{
    public class FUIManager : MonoSingleton<FUIManager>
    {
        private Dictionary<Type, FUIWindow> mWindowArray = new Dictionary<Type, FUIWindow>();
        private Dictionary<string, int> FUIpkgRef = new Dictionary<string, int>();

        private const string UINamespace = "GameMain.";

        public FUIWindow ShowWindow(FUIID uiId, bool _isPopup = false, object userData = null)
        {
            // Example: FUIID.FUIWindGame becomes "GameMain.FUIWindGame", so each enum member name
            // must match a class name exactly or the lookup below fails and this throws.
            string className = UINamespace + uiId.ToString();

            Type type = System.Type.GetType(className);
            if (type == null)
            {
                throw new GameFrameworkException(Utility.Text.Format("未定义的FUIWindow类：{0}", className));
            }
            // The first request builds and caches the window, and later requests reuse that same
            // instance. SetData therefore replaces the previous data before each show.
            FUIWindow uiWind = GetWindow(type, true);
            uiWind.SetData(userData);
            if (_isPopup)
            {
                GRoot.inst.ShowPopup(uiWind);
            }
            else
            {
                GRoot.inst.ShowWindow(uiWind);
            }
            return uiWind;
        }

        public void HideWindow(FUIWindow _wind)
        {
            _wind.Hide();
        }

        public void HideAllWindows()
        {
            GRoot.inst.CloseAllWindows();
        }

        public FUIWindow GetWindow(Type _type, bool iscreate = false)
        {
            FUIWindow uiWind;
            // On a miss TryGetValue leaves uiWind null, so a call with iscreate false returns null
            // for a type that was never shown.
            mWindowArray.TryGetValue(_type, out uiWind);
            if (iscreate && uiWind == null)
            {
                // Activator needs a public parameterless constructor, which is where FUIWindow
                // registers its package sources.
                uiWind = System.Activator.CreateInstance(_type) as FUIWindow;
                mWindowArray.Add(_type, uiWind);
            }
            return uiWind;
        }

        public void AddPackage(string _pkgName)
        {
            // The package is added to FairyGUI only once per name, but the reference count below
            // grows on every call.
            if (UIPackage.GetByName(_pkgName) == null)
            {
                UIPackage.AddPackage(AssetUtility.GetFUIPackageAsset(_pkgName));
            }
            AddRef(_pkgName);
        }

        private void AddRef(string packageName)
        {
            int count;
            if (!FUIpkgRef.TryGetValue(packageName, out count))
            {
                // The first request stores 0 and then raises it to 1, so the count equals the
                // number of AddPackage calls for that name.
                count = 0;
                FUIpkgRef.Add(packageName, count);
            }
            count++;
            FUIpkgRef[packageName] = count;
        }
    }
}
