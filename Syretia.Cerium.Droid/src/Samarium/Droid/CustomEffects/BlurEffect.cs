/*
 * On attach, this effect builds a TextView with fixed text using the application context and adds
 * it to the effect's Container. Any exception is printed to the console instead of being thrown.
 * Detaching runs no code.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;

using Android.Widget;
using Android.OS;

namespace Syretia.Samarium.Droid.CustomEffects
{
    public class BlurEffect : PlatformEffect
    {
        /// <summary>
        /// Reassigned to the application context on every UpdateShadow call.
        /// </summary>
        private Context _context;
        protected override void OnAttached()
        {
            UpdateShadow();
        }

        protected override void OnDetached()
        {

        }

        private void UpdateShadow()
        {
            try
            {
                _context = global::Android.App.Application.Context;
                var view = new TextView(_context) { Text = "new Test"};

                Container.AddView(view);
            }
            catch (Exception ex)
            {
                // Catching here lets attachment complete even if adding the view fails.
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }
    }
}
