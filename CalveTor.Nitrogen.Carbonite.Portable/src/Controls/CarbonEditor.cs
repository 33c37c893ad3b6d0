/*
 * Xamarin.Forms Editor that fits the ICarbonControl contract and passes workflow data through the
 * free-string view model held in its binding context.
 */
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonEditor : Editor, ICarbonControl
    {
        /// <summary>
        /// Both accessors throw unless BindingContext already holds a
        /// CarbonFreeStringItemViewModel, so assign the context before touching this property.
        /// </summary>
        public DataInstance WorkflowDataInstance
        {
            get { return ((CarbonFreeStringItemViewModel)BindingContext).WorkflowDataInstance; }
            set { ((CarbonFreeStringItemViewModel)BindingContext).WorkflowDataInstance = value; }
        }

        object ICarbonControl.BindingContext { get { return BindingContext; } set { BindingContext = value; } }
    }
}
