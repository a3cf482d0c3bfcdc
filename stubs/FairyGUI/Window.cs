// Small replacement for the FairyGUI library: windows (Window, IUISource), the root that shows them
// (GRoot), the stage's key events (Stage) and scale tweens (GTweener). Per-frame work runs from
// Host.FrameUpdate of the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void UILoadCallback();
    public delegate void GTweenCallback();

    /// <summary>Something a window needs loaded before its first OnInit.</summary>
    public interface IUISource
    {
        string fileName { get; set; }
        bool loaded { get; }
        void Load(UILoadCallback callback);
    }

    public class Window : GComponent
    {
        readonly List<IUISource> _sources = new List<IUISource>();
        GComponent _contentPane;
        bool _inited, _loading;

        public bool modal;
        public string gameObjectName = "Window";

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                if (_contentPane == value) return;
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (value != null)
                {
                    AddChild(value);
                    width = value.width;
                    height = value.height;
                }
            }
        }

        public bool isShowing { get { return parent == GRoot.inst; } }

        public void AddUISource(IUISource source) { _sources.Add(source); }

        public void Show() { GRoot.inst.ShowWindow(this); }

        public void Hide()
        {
            if (isShowing) DoHideAnimation();
        }

        public void HideImmediately() { GRoot.inst.HideWindowImmediately(this); }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
        protected virtual void OnUpdate() { }
        protected virtual void DoShowAnimation() { OnShown(); }
        protected virtual void DoHideAnimation() { HideImmediately(); }

        /// <summary>Called by GRoot once the window is on screen: loads the sources the first time,
        /// runs OnInit once, then the show animation.</summary>
        internal void Opened()
        {
            if (_inited) { DoShowAnimation(); return; }
            if (_loading) return;
            List<IUISource> pending = _sources.FindAll(s => !s.loaded);
            if (pending.Count == 0) { InitDone(); return; }
            _loading = true;
            int left = pending.Count;
            foreach (IUISource s in pending)
                s.Load(() => { if (--left == 0) { _loading = false; InitDone(); } });
        }

        void InitDone()
        {
            _inited = true;
            OnInit();
            if (isShowing) DoShowAnimation();
        }

        internal void Closed() { OnHide(); }
        internal void RunUpdate() { if (_inited) OnUpdate(); }

        public override void Dispose()
        {
            if (isShowing) HideImmediately();
            base.Dispose();
        }
    }

    /// <summary>The root view: its children are the shown windows, last on top.</summary>
    public class GRoot : GComponent
    {
        static GRoot _inst;
        public static GRoot inst { get { return _inst ?? (_inst = new GRoot()); } }

        GRoot() { width = 1136; height = 640; }

        internal IEnumerable<Window> windows
        {
            get { foreach (GObject c in children.ToArray()) if (c is Window w) yield return w; }
        }

        public void ShowWindow(Window win)
        {
            UIHost.Hook();
            if (win.isShowing) { AddChild(win); return; } // already shown: bring to front
            AddChild(win);
            win.Opened();
        }

        /// <summary>Shows a window as a popup, which here is the same as showing it.</summary>
        public void ShowPopup(GObject popup)
        {
            if (popup is Window w) ShowWindow(w);
            else AddChild(popup);
        }

        internal void HideWindowImmediately(Window win)
        {
            if (!win.isShowing) return;
            RemoveChild(win);
            win.Closed();
        }

        public void CloseAllWindows()
        {
            foreach (Window w in windows) HideWindowImmediately(w);
        }

        /// <summary>Sets the design resolution the UI is laid out in.</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY)
        {
            width = designResolutionX;
            height = designResolutionY;
        }

        internal static void Reset() { _inst = null; }
    }

    public class Stage
    {
        static Stage _inst;
        public static Stage inst { get { return _inst ?? (_inst = new Stage()); } }

        public readonly EventListener onKeyDown;

        Stage() { onKeyDown = new EventListener(this); }

        internal static void Reset() { _inst = null; }
    }

    /// <summary>A running scale tween; it completes after its duration in frame time.</summary>
    public class GTweener
    {
        static readonly List<GTweener> running = new List<GTweener>();

        GObject _target;
        float _fromX, _fromY, _toX, _toY, _duration, _elapsed;
        GTweenCallback _onComplete;

        internal static GTweener Start(GObject target, float toX, float toY, float duration)
        {
            UIHost.Hook();
            var t = new GTweener { _target = target, _fromX = target.scaleX, _fromY = target.scaleY, _toX = toX, _toY = toY, _duration = duration };
            running.Add(t);
            return t;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            _onComplete = callback;
            return this;
        }

        internal static void UpdateAll(float dt)
        {
            foreach (GTweener t in running.ToArray())
            {
                if (t._target.isDisposed) { running.Remove(t); continue; }
                t._elapsed += dt;
                float k = t._duration <= 0 ? 1 : Math.Min(1, t._elapsed / t._duration);
                t._target.SetScale(t._fromX + (t._toX - t._fromX) * k, t._fromY + (t._toY - t._fromY) * k);
                if (k < 1) continue;
                running.Remove(t);
                t._onComplete?.Invoke();
            }
        }

        internal static void Reset() { running.Clear(); }
    }
}
