/*
 * Image control that fits the ICarbonControl contract, keeps workflow data on its
 * CarbonImageViewModel binding context, and drops its picture on Dispose.
 */
using System;
using Xamarin.Forms;
using CalveTor.Carbon;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonImage : Image, ICarbonControl, IDisposable
    {
        /// <summary>
        /// Works only once BindingContext holds a CarbonImageViewModel; otherwise the cast or
        /// member access throws.
        /// </summary>
        public DataInstance WorkflowDataInstance
        {
            get { return ((CarbonImageViewModel) BindingContext).WorkflowDataInstance; }
            set { ((CarbonImageViewModel) BindingContext).WorkflowDataInstance = value; }
        }

        /// <summary>
        /// Setting Source to null releases the image source from the view.
        /// </summary>
        public void Dispose() {
            Source = null;
        }

        object ICarbonControl.BindingContext { get { return BindingContext; } set { BindingContext = value; } }
    }
}
