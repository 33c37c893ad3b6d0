/*
 * Entry control, built on CustomEntryControl, that fits the ICarbonControl contract and stores
 * workflow data on the free-string view model in its binding context.
 */
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Common.Controls;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonEntry : CustomEntryControl, ICarbonControl
    {
        /// <summary>
        /// The cast needs BindingContext to be a CarbonFreeStringItemViewModel; null or another
        /// type makes both accessors throw.
        /// </summary>
        public DataInstance WorkflowDataInstance
        {
            get { return ((CarbonFreeStringItemViewModel) BindingContext).WorkflowDataInstance; }
            set { ((CarbonFreeStringItemViewModel) BindingContext).WorkflowDataInstance = value; }
        }

        object ICarbonControl.BindingContext { get { return BindingContext; } set { BindingContext = value; } }
    }
}
