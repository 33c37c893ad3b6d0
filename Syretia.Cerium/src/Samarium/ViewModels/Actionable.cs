using System;
using GalaSoft.MvvmLight;

namespace Syretia.Samarium.ViewModels
{
    /// <summary>
    /// Something the member can act on; ScheduledDate is the date and time chosen for it.
    /// </summary>
    public class Actionable : ViewModelBase
    {
        private DateTime _scheduledDate;

        public DateTime ScheduledDate
        {
            get => _scheduledDate;
            set
            {
                _scheduledDate = value;
                RaisePropertyChanged(nameof(ScheduledDate));
            }
        }
    }
}
