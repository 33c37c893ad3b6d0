using System;
using Syretia.Samarium.Abstraction;
using Syretia.Samarium.Services;
using CalveTor.Nitrogen.Common.Diagnostic;
using Xamarin.Forms;

namespace Syretia.Samarium.Controls
{
    /// <summary>
    /// Base of the Samarium controls: a vertical stack whose children the control lays out.
    /// </summary>
    public class SyretiaControl : StackLayout, ISyretiaLogAndPrompt
    {
        public SyretiaControl()
        {
            Spacing = 0;
        }

        /// <summary>
        /// A bindable property of the control, with the type's default value.
        /// </summary>
        protected static BindableProperty CreateBindable<T>(string propertyName, BindableProperty.BindingPropertyChangedDelegate propertyChanged)
        {
            return BindableProperty.Create(propertyName, typeof(T), typeof(SyretiaControl), default(T), propertyChanged: propertyChanged);
        }

        /// <summary>
        /// Logs the failure and tells the member about it.
        /// </summary>
        public void LogAndPrompt(Exception ex)
        {
            Logger.LogException(ex);
            UIService.LogAndPrompt(ex);
        }
    }
}
