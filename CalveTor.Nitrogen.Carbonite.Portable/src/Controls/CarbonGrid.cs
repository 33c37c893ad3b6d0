/*
 * Grid usable as an ICarbonControl whose Dispose detaches every child view by clearing Children,
 * while the interface's BindingContext maps straight onto the grid's own.
 */
using System;
using Xamarin.Forms;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;

namespace CalveTor.Nitrogen.Carbonite.Portable.Controls
{
    public class CarbonGrid : Grid, ICarbonControl, IDisposable
    {
        public void Dispose() {
            Children.Clear();
        }

        object ICarbonControl.BindingContext { get { return BindingContext; } set { BindingContext = value; } }
    }
}
