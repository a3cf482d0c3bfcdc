// Small replacement for the FairyGUI library: UI packages. AddPackage(path) reads an XML description
// from Assets/Resources/<path>.xml under Host.RootPath; CreateObject builds a fresh object tree from
// one of its resources. Format:
//   <package name="P">              (name defaults to the file name)
//     <component name="R" size="w,h"> children... </component>   top-level elements are resources;
//     <button name="Item"> ... </button>                           the tag is the root's kind
//     <image name="card" />                                        an image, for ui://P/card urls
//   </package>
// Child kinds: component, text (text="... {var=default} ..."), button (title, icon), progress
// (value, max), list (item="Res" or "ui://P/Res"), loader (url), image, and <transition name="t0"/>.
// Any child may carry name, visible="false", size, and res="Res" or "ui://P/Res" to be built from
// that resource (its own attributes still apply on top).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> byName = new Dictionary<string, UIPackage>();

        public string name { get; private set; }
        readonly Dictionary<string, XElement> _resources = new Dictionary<string, XElement>();
        readonly Dictionary<string, NTexture> _images = new Dictionary<string, NTexture>();

        /// <summary>Reads Assets/Resources/&lt;path&gt;.xml; a package already added under the same
        /// name is returned as it is.</summary>
        public static UIPackage AddPackage(string path)
        {
            string root = Host.RootPath ?? AppContext.BaseDirectory;
            string file = Path.Combine(root, "Assets", "Resources", path + ".xml");
            if (!File.Exists(file)) throw new FileNotFoundException("UI package not found: " + file, file);
            XElement doc = XDocument.Load(file).Root;
            string pkgName = (string)doc.Attribute("name") ?? Path.GetFileName(path);
            if (byName.TryGetValue(pkgName, out UIPackage existing)) return existing;

            var pkg = new UIPackage { name = pkgName };
            foreach (XElement e in doc.Elements())
            {
                string resName = (string)e.Attribute("name");
                if (resName == null) throw new Exception("Resource without a name in " + file);
                pkg._resources[resName] = e;
            }
            byName[pkgName] = pkg;
            return pkg;
        }

        public static UIPackage GetByName(string pkgName)
        {
            return pkgName != null && byName.TryGetValue(pkgName, out UIPackage p) ? p : null;
        }

        /// <summary>A new object tree of the resource, or null when the package or resource is unknown.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg = GetByName(pkgName);
            return pkg == null ? null : pkg.Create(resName);
        }

        internal static void RemoveAll() { byName.Clear(); }

        /// <summary>Resolves "ui://package/resource" or a resource name of the given package.</summary>
        static bool Resolve(UIPackage pkg, string reference, out UIPackage owner, out string resName)
        {
            owner = pkg;
            resName = reference;
            if (reference != null && reference.StartsWith("ui://"))
            {
                string[] parts = reference.Substring(5).Split('/');
                owner = parts.Length == 2 ? GetByName(parts[0]) : null;
                resName = parts.Length == 2 ? parts[1] : null;
            }
            return owner != null && resName != null && owner._resources.ContainsKey(resName);
        }

        internal static GObject CreateObjectFromRef(UIPackage pkg, string reference)
        {
            return Resolve(pkg, reference, out UIPackage owner, out string resName) ? owner.Create(resName) : null;
        }

        /// <summary>The texture of a package image, one per image; null when the url names no image.</summary>
        internal static NTexture GetImageByURL(string url)
        {
            if (!Resolve(null, url, out UIPackage owner, out string resName)) return null;
            if (owner._resources[resName].Name.LocalName != "image") return null;
            if (!owner._images.TryGetValue(resName, out NTexture tex))
                owner._images[resName] = tex = new NTexture(null);
            return tex;
        }

        GObject Create(string resName)
        {
            return _resources.TryGetValue(resName, out XElement e) ? Build(e) : null;
        }

        /// <summary>The element's tag is the object kind; "res" builds another resource in its place,
        /// then the element's own attributes apply.</summary>
        GObject Build(XElement e)
        {
            string res = (string)e.Attribute("res");
            GObject obj;
            if (res != null)
            {
                obj = CreateObjectFromRef(this, res);
                if (obj == null) throw new Exception("UI resource not found: " + res + " (package " + name + ")");
            }
            else
            {
                obj = UIObjectFactory.NewObject(e.Name.LocalName);
                if (obj is GComponent com)
                {
                    foreach (XElement c in e.Elements())
                    {
                        if (c.Name.LocalName == "transition") com.transitions.Add(new Transition((string)c.Attribute("name")));
                        else com.AddChild(Build(c));
                    }
                }
                if (obj is GList list) list.package = this;
            }
            Apply(obj, e);
            return obj;
        }

        static void Apply(GObject obj, XElement e)
        {
            foreach (XAttribute a in e.Attributes())
            {
                string v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "name": obj.name = v; break;
                    case "visible": obj.visible = bool.Parse(v); break;
                    case "size":
                        string[] wh = v.Split(',');
                        obj.width = float.Parse(wh[0], System.Globalization.CultureInfo.InvariantCulture);
                        obj.height = float.Parse(wh[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "text": obj.text = v; break;
                    case "title": ((GButton)obj).title = v; break;
                    case "icon":
                    case "url": obj.icon = v; break;
                    case "value": ((GProgressBar)obj).value = double.Parse(v, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "max": ((GProgressBar)obj).max = double.Parse(v, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "item": ((GList)obj).defaultItem = v; break;
                    case "res": break;
                    default: throw new Exception("Unknown UI attribute '" + a.Name + "' on " + e.Name);
                }
            }
        }
    }
}
