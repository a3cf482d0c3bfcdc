// Small replacement for the FairyGUI library: the UI object tree (GObject, GComponent and the
// text, button, progress bar, list and image objects), transitions and click events.
// Nothing is drawn; objects keep the state the game sets and reads.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void ListItemRenderer(int index, GObject item);

    public class InputEvent
    {
        public KeyCode keyCode;
    }

    public class EventContext
    {
        public object sender;
        public object data;
        public InputEvent inputEvent = new InputEvent();
    }

    /// <summary>Callbacks with or without an EventContext, called in the order they were added.</summary>
    public class EventListener
    {
        readonly object _owner;
        readonly List<Delegate> _callbacks = new List<Delegate>();

        internal EventListener(object owner) { _owner = owner; }

        public void Add(EventCallback0 callback) { _callbacks.Add(callback); }
        public void Add(EventCallback1 callback) { _callbacks.Add(callback); }

        public void Call() { Call(new EventContext()); }

        internal void Call(EventContext context)
        {
            context.sender = _owner;
            foreach (Delegate d in _callbacks.ToArray())
            {
                if (d is EventCallback0 c0) c0();
                else ((EventCallback1)d)(context);
            }
        }
    }

    public class GObject
    {
        public string name = "";
        public object data;
        public bool visible = true;
        public GComponent parent { get; internal set; }
        internal float x, y, width, height, scaleX = 1, scaleY = 1, pivotX, pivotY;
        internal bool isDisposed;
        string _text;
        EventListener _onClick;

        public EventListener onClick { get { return _onClick ?? (_onClick = new EventListener(this)); } }
        internal bool hasClickListener { get { return _onClick != null; } }

        public virtual string text { get { return _text; } set { _text = value; } }
        public virtual string icon { get { return null; } set { } }

        public GComponent asCom { get { return this as GComponent; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }
        public GButton asButton { get { return this as GButton; } }
        public GList asList { get { return this as GList; } }

        public void SetScale(float sx, float sy) { scaleX = sx; scaleY = sy; }
        public void SetPivot(float px, float py) { pivotX = px; pivotY = py; }

        /// <summary>Places the object in the middle of the root view.</summary>
        public void Center()
        {
            // Always centres against the root view size. FairyGUI's Center uses the parent's size
            // when the object has a parent.
            x = (GRoot.inst.width - width) / 2;
            y = (GRoot.inst.height - height) / 2;
        }

        /// <summary>Scales linearly to the target over the duration, counted in frame time.</summary>
        public GTweener TweenScale(Vector2 endValue, float duration)
        {
            return GTweener.Start(this, endValue.x, endValue.y, duration);
        }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            if (parent != null) parent.RemoveChild(this);
        }
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren { get { return children.Count; } }

        public GObject GetChild(string childName)
        {
            return children.Find(c => c.name == childName);
        }

        public GObject GetChildAt(int index) { return children[index]; }

        public Transition GetTransition(string transName)
        {
            return transitions.Find(t => t.name == transName);
        }

        internal void AddChild(GObject child)
        {
            if (child.parent != null) child.parent.RemoveChild(child);
            children.Add(child);
            child.parent = this;
        }

        internal void RemoveChild(GObject child)
        {
            if (children.Remove(child)) child.parent = null;
        }

        public override void Dispose()
        {
            foreach (GObject c in children.ToArray()) c.Dispose();
            base.Dispose();
        }
    }

    /// <summary>Text with optional {name=default} variables, filled in by SetVar then FlushVars.</summary>
    public class GTextField : GObject
    {
        static readonly Regex VarPattern = new Regex(@"\{(\w+)=([^{}]*)\}");
        string _template = "";
        string _shown = "";
        readonly Dictionary<string, string> _vars = new Dictionary<string, string>();

        public override string text
        {
            get { return _shown; }
            set { _template = value ?? ""; FlushVars(); }
        }

        public GTextField SetVar(string varName, string value)
        {
            _vars[varName] = value;
            return this;
        }

        public void FlushVars()
        {
            _shown = VarPattern.Replace(_template, m =>
                _vars.TryGetValue(m.Groups[1].Value, out string v) ? v : m.Groups[2].Value);
        }
    }

    public class GProgressBar : GComponent
    {
        /// <summary>
        /// Here value and max are plain fields, so setting them updates nothing. In FairyGUI they
        /// are properties whose setters redraw the bar.
        /// </summary>
        public double value;
        public double max = 100;
    }

    /// <summary>A button; its title and icon also go to children named "title" and "icon" when present.</summary>
    public class GButton : GComponent
    {
        string _title, _icon;

        public string title
        {
            get { return _title; }
            set { _title = value; if (GetChild("title") is GTextField t) t.text = value; }
        }

        public override string text { get { return title; } set { title = value; } }

        public override string icon
        {
            get { return _icon; }
            set { _icon = value; if (GetChild("icon") is GLoader l) l.url = value; }
        }
    }

    /// <summary>A list whose items are built from its item resource; numItems creates or removes
    /// items and then renders every one through itemRenderer.</summary>
    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        internal string defaultItem;
        internal UIPackage package;

        public int numItems
        {
            get { return children.Count; }
            set
            {
                while (children.Count > value) children[children.Count - 1].Dispose();
                while (children.Count < value)
                {
                    GObject item = UIPackage.CreateObjectFromRef(package, defaultItem);
                    if (item == null) throw new Exception("List " + name + " has no item resource '" + defaultItem + "'");
                    AddChild(item);
                }
                if (itemRenderer != null)
                    for (int i = 0; i < value; i++) itemRenderer(i, children[i]);
            }
        }
    }

    public class GImage : GObject { }

    /// <summary>A named animation of a component; without rendering, playing it changes nothing.</summary>
    public class Transition
    {
        public readonly string name;
        internal Transition(string name) { this.name = name; }
        public void Play() { }
    }
}
