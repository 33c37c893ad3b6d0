/*
 * Root of the view hierarchy: the constructor builds a zero-spacing vertical StackLayout as
 * Content, places one bar in it chosen by the status-bar type, records that bar's height, and only
 * then calls SubscribeToMessages. Because that call and any Setup*Bar override run from this
 * constructor, derived overrides execute before derived constructor bodies. The current bar is
 * tracked so that a later bar replaces it in the same slot.
 */
using System;
using System.Windows.Input;
using Syretia.Samarium.Controls;
using Syretia.Samarium.Resourcing;
using Syretia.Samarium.Services;
using Syretia.Samarium.ViewModels;
using Xamarin.Forms;

namespace Syretia.Samarium.ViewBases
{
    public abstract class SyretiaViewBase : ContentView
    {
        /// <summary>
        /// Taken from the resource for the chosen bar; it stays 0 when no bar is placed.
        /// </summary>
        protected double RenderedBarHeight;
        protected abstract void SubscribeToMessages();

        public abstract void Genisis();

        protected internal virtual void AddContent(View content)
        {
            _content.Children.Add(content);
        }

        private void removeMainContent()
        {
            // Removes the bar along with everything else and forgets it, so the next Setup*Bar
            // call appends instead of replacing.
            _content.Children.Clear();
            visibleBar = null;
        }
        public virtual void RemoveMainContent()
        {
            removeMainContent();
        }

        protected StackLayout _content;
        public SyretiaViewBase(SyretiaStatusBarType syretiaStatusBarType)
        {
            RenderedBarHeight = 0;
            _content = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // MenuSearchBar uses the menu bar but records ToolbarSize, while MenuBar records
            // StatusbarHeight; any other type adds no bar.
            if (syretiaStatusBarType == SyretiaStatusBarType.Toolbar)
            {
                SetupToolBar();
                RenderedBarHeight = SyretiaResources.Get<double>("ToolbarSize");
            }
            else if (syretiaStatusBarType == SyretiaStatusBarType.MenuBar)
            {
                SetupMenuBar();
                RenderedBarHeight = SyretiaResources.Get<double>("StatusbarHeight");
            }
            else if (syretiaStatusBarType == SyretiaStatusBarType.MenuSearchBar)
            {
                SetupMenuBar();
                RenderedBarHeight = SyretiaResources.Get<double>("ToolbarSize");
            }
            else if (syretiaStatusBarType == SyretiaStatusBarType.StatusBarOnly)
            {
                SetupStatusBar();
                RenderedBarHeight = SyretiaResources.Get<double>("StatusbarHeight");
            }

            // The height comes from the ScreenHeight resource, not from layout.
            _content.HeightRequest = SyretiaResources.Get<double>("ScreenHeight");
            Content = _content;
            SubscribeToMessages();
        }

        private View visibleBar;
        private void RefreshVisibleBar(View newBar)
        {
            // With a tracked bar, the new one takes its index so the content around it keeps its
            // order; otherwise it is appended after whatever _content already holds. The tracked
            // bar must still be in _content, because an IndexOf result of -1 makes RemoveAt throw.
            if (visibleBar != null)
            {
                int position = _content.Children.IndexOf(visibleBar);
                _content.Children.RemoveAt(position);
                _content.Children.Insert(position, newBar);
            }
            else
            {
                _content.Children.Add(newBar);
            }

            visibleBar = newBar;
        }
        protected virtual void SetupToolBar()
        {
            var toolbar = new SyretiaToolbar { IconAction = UIService.TriggerMainMenu() };
            RefreshVisibleBar(toolbar);
        }
        protected virtual void SetupMenuBar()
        {
            var menubar = new SyretiaMenubar { IconAction = UIService.TriggerMainMenu() };
            RefreshVisibleBar(menubar);
        }

        protected virtual void SetupHomeViewControls()
        {

        }

        protected virtual void SetupCaseDetailsToolbar(string caseReference, string caseDetail)
        {
            var syretiaCaseDetailsToolbar = new SyretiaCaseDetailsToolbar(caseReference, caseDetail);
            RefreshVisibleBar(syretiaCaseDetailsToolbar);
        }
        protected virtual void SetupStatusBar()
        {
            var syretiaStatusbar = new SyretiaStatusbar();
            RefreshVisibleBar(syretiaStatusbar);
        }

        #region BindingProperties
        /// <summary>
        /// Properties are declared on SyretiaViewBase with a null default. Xamarin.Forms calls
        /// propertyChanged only when the new value differs from the old one.
        /// </summary>
        protected static BindableProperty CreateBindableProperty<T>(string propertyName, BindableProperty.BindingPropertyChangedDelegate propertyChanged)
        {
            return BindableProperty.Create(
                    propertyName: propertyName,
                    returnType: typeof(T),
                    declaringType: typeof(SyretiaViewBase),
                    defaultValue: null,
                    propertyChanged: propertyChanged);
        }
        #endregion

        #region handlers
        protected ICommand InvokeAction(Action action)
        {
            return UIService.GetCommand(action);
        }
        protected ICommand InvokeAction(ActionPrompt prompt)
        {
            return UIService.GetPromptedCommand(prompt);
        }
        #endregion
    }
}
