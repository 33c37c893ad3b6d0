/*
 * StackLayout usable as an ICarbonControl whose Dispose removes all child views, with the
 * interface BindingContext forwarding to the layout's own.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonStackLayout : StackLayout, ICarbonControl, IDisposable
    {
        /// <summary>
        /// The Any check skips the Clear call when the layout is already empty, so a repeated
        /// Dispose changes nothing.
        /// </summary>
        public void Dispose() {
            if (Children.Any()){
                Children.Clear();
            }
        }

        object ICarbonControl.BindingContext { get { return BindingContext; } set { BindingContext = value; } }
    }
}
