/*
 * Xamarin.Forms Button that fits the ICarbonControl contract and reads or writes workflow data
 * through the view model held in its binding context.
 */
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonButton : Button, ICarbonControl
    {
        /// <summary>
        /// BindingContext must hold a CarbonButtonViewModel first: when it is null or of another
        /// type, both accessors throw.
        /// </summary>
        public DataInstance WorkflowDataInstance
        {
            get { return ((CarbonButtonViewModel) BindingContext).WorkflowDataInstance; }
            set { ((CarbonButtonViewModel) BindingContext).WorkflowDataInstance = value; }
        }

        object ICarbonControl.BindingContext { get { return BindingContext; } set { BindingContext = value; } }
    }
}
