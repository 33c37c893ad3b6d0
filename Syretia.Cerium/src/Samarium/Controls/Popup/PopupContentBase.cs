/*
 * A grid base for popup contents that removes row and column spacing and registers two-way
 * bindable properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Samarium.Controls.Popup
{
    public abstract class PopupContentBase : Grid
    {
        protected PopupContentBase()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

        /// <summary>
        /// The declaring type is PopupContentBase for every subclass, with a null default.
        /// </summary>
        protected static BindableProperty CreateBindableProperty<T>(string propertyName, BindableProperty.BindingPropertyChangedDelegate propertyChanged) =>
            BindableProperty.Create(propertyName, typeof(T), typeof(PopupContentBase), null, BindingMode.TwoWay, propertyChanged: propertyChanged);
    }
}
