/*
 * Base class for the game's FairyGUI windows. Its constructor registers the package sources, with
 * the dependencies first and the window's own package last. OnInit then builds the content pane
 * from PackageName and ResName and centres it. The virtual flags choose between a scale tween and
 * an instant show or hide. SetData stores the caller's data and lets subclasses react through
 * OnChangeParamData.
 */
using System;
using WeltaVel;
using FairyGUI;
using UnityEngine;

namespace GameMain
{
    public abstract class FUIWindow : Window
    {
        protected abstract string[] DependPacks { get; }
        protected abstract string PackageName { get; }
        protected abstract string ResName { get; }

        public object ParamData { get; private set; }
        protected GComponent UI { get { return contentPane; } }

        protected virtual bool IsShowAnimation { get { return false; } }
        protected virtual bool IsHideAnimation { get { return false; } }


        protected override void DoShowAnimation()
        {
            if (IsShowAnimation)
            {
                // The window grows from 10% to full size around its centre over 0.3 seconds, and
                // OnShown runs only after the tween completes.
                SetScale(0.1f, 0.1f);
                SetPivot(0.5f, 0.5f);
                TweenScale(Vector2.one, 0.3f).OnComplete(OnShown);
            }
            else
            {
                OnShown();
            }
        }

        protected override void DoHideAnimation()
        {
            if (IsHideAnimation)
            {
                // The hide tween shrinks to 10% around the pivot set by the show animation, and
                // the window is removed only when the tween ends.
                TweenScale(Vector2.one * 0.1f, 0.3f).OnComplete(() =>
                {
                    HideImmediately();
                });
            }
            else
            {
                HideImmediately();
            }
        }

        public FUIWindow()
        {
            // These abstract properties are called from the base constructor before the subclass
            // constructor body runs, so the overrides must not depend on state set in that body.
            if (DependPacks != null)
            {
                for (int i = 0; i < DependPacks.Length; i++)
                {
                    AddUISource(new FUISourcePackage(DependPacks[i]));
                }
            }
            AddUISource(new FUISourcePackage(PackageName));

            // Example: PackageName "Main" gives the game object the name "Wind_Main".
            gameObjectName = Utility.Text.Format("Wind_{0}", PackageName);
        }

        protected override void OnInit()
        {
            base.OnInit();

            // The component is created from the already loaded package, so the package sources
            // must have finished loading before OnInit.
            GObject resObj = UIPackage.CreateObject(PackageName, ResName);

            if (resObj == null)
            {
                throw new Exception("未找到FUI资源：" + PackageName + "/" + ResName);
            }
            this.contentPane = resObj.asCom;
            Center();
        }

        protected virtual void OnChangeParamData()
        {

        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public void SetData(object paramData)
        {
            ParamData = paramData;
            OnChangeParamData();
        }
    }
}
