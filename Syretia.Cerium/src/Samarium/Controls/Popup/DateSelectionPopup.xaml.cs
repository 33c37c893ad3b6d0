/*
 * A popup for picking a date and a time, both written into the ScheduledDate of the given
 * Actionable. ScheduledDate and ScheduledTime each push their value into a picker, then rebuild
 * _actionable.ScheduledDate, keeping the other half from the stored value. The handlers read
 * _actionable, so it must be set before either property changes.
 */
using Syretia.Samarium.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syretia.Samarium.Controls.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateSelectionPopup : PopupContentBase
    {
        private Actionable _actionable;

        public DateSelectionPopup()
        {
            InitializeComponent();
        }

        public DateSelectionPopup(Actionable actionable) : this()
        {
            _actionable = actionable;
            // Resetting to the zero DateTime gives a midnight time part, so the date set on the
            // next line combines with a time of 00:00 before the current time of day is applied.
            _actionable.ScheduledDate = new DateTime();
            _pickupDate.Date = DateTime.Now.Date;
            ScheduledDate = DateTime.Now;
            ScheduledTime = DateTime.Now.TimeOfDay;
        }

        public static readonly BindableProperty ScheduledDateProperty = CreateBindableProperty<DateTime>(nameof(ScheduledDate), ScheduledDateChanged); 

        public DateTime ScheduledDate
        {
            get => (DateTime)GetValue(ScheduledDateProperty);
            set => SetValue(ScheduledDateProperty, value);
        }

        private static void ScheduledDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((DateSelectionPopup)bindable).ScheduledDateChanged(oldValue, newValue);
        }

        protected virtual void ScheduledDateChanged(Object oldValue, Object newValue)
        {
            _pickupDate.Date = ((DateTime)newValue).Date;
            var newDate = (DateTime)newValue;
            var oldDate = _actionable.ScheduledDate;
            // Only the date part is replaced; for example, a new day D with a stored time of
            // 14:30:00 gives day D at 14:30:00.
            _actionable.ScheduledDate = new DateTime(newDate.Year, newDate.Month, newDate.Day, oldDate.Hour, oldDate.Minute, oldDate.Second, oldDate.Millisecond);
        }

        public static readonly BindableProperty ScheduledTimeProperty = CreateBindableProperty<TimeSpan>(nameof(ScheduledTime), ScheduledTimeChanged);

        public TimeSpan ScheduledTime
        {
            get => (TimeSpan)GetValue(ScheduledTimeProperty);
            set => SetValue(ScheduledTimeProperty, value);
        }

        private static void ScheduledTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((DateSelectionPopup)bindable).ScheduledTimeChanged(oldValue, newValue);
        }

        protected virtual void ScheduledTimeChanged(Object oldValue, Object newValue)
        {
            _pickupTime.Time = (TimeSpan)newValue;
            var newTime = (TimeSpan)newValue;
            var oldDate = _actionable.ScheduledDate;
            // Only the time part is replaced, using the Hours, Minutes, Seconds and Milliseconds
            // components, so any whole days in the TimeSpan are dropped.
            _actionable.ScheduledDate = new DateTime(oldDate.Year, oldDate.Month, oldDate.Day, newTime.Hours, newTime.Minutes, newTime.Seconds, newTime.Milliseconds);
        }
    }
}
