/*
 * Binds a date picker and a time picker to one nullable date-time in the workflow data instance,
 * stored as UTC and shown as local time. Each picker reads its part from SelectedDateTime, falling
 * back to today, and its setter rebuilds a full local value from the new part plus the other part
 * before writing it back.
 */
using System;
using CalveTor.Carbon;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public class CarbonDateTimeViewModel : CarbonDataInstanceViewModel
	{
		public DateTime? SelectedDateTime
		{
			// A null stored value yields null; otherwise the stored UTC value is converted to
			// local time.
			get { return ((DateTime?)WorkflowDataInstance.Value)?.ToLocalTime(); }
			set
			{
                // Null is ignored, so a stored value can't be cleared through this property.
                if(value.HasValue)
				    WorkflowDataInstance.Value = value.Value.ToUniversalTime();
			}
		}

        public TimeSpan PickerTime
        {
            // DateTime.Today.TimeOfDay is zero, so an empty value shows as midnight.
            get { return SelectedDateTime?.TimeOfDay ?? DateTime.Today.TimeOfDay; }
            set
            {
                var selectedDateTime = SelectedDateTime;
                if (selectedDateTime == null)
                {
                    var selectedDate = PickerDate;

                    // With nothing selected, the date comes from PickerDate's fallback of today,
                    // so picking 09:15 stores today at 09:15 local, converted to UTC.
                    var datetime = new DateTime(selectedDate.Ticks, DateTimeKind.Local).Add(value);

                    SelectedDateTime = datetime;
                }
                else if (selectedDateTime.Value.TimeOfDay != value)
                {
                    var selectedDate = selectedDateTime.Value.Date;

                    // We M U S T define the date as a Local kind date, so we don't accidentially convert it.  
                    var datetime = new DateTime(selectedDate.Ticks, DateTimeKind.Local).Add(value);

                    SelectedDateTime = datetime;
                }
            }
        }

        public DateTime PickerDate
		{
			get { return SelectedDateTime?.Date ?? DateTime.Today; }
			set
            {
                var selectedDateTime = SelectedDateTime;
                // With nothing selected, PickerTime falls back to midnight, so the chosen date is
                // stored at 00:00 local.
                if (selectedDateTime == null)
                {
                    var datetime = new DateTime(value.Ticks, DateTimeKind.Local).Add(PickerTime);

                    SelectedDateTime = datetime;
                }
                else if (selectedDateTime.Value.Date != value)
                {
                    // We M U S T define the date as a Local kind date, so we don't accidentially convert it.  
                    var datetime = new DateTime(value.Ticks, DateTimeKind.Local).Add(selectedDateTime.Value.TimeOfDay);

                    SelectedDateTime = datetime;
                }
            }
		}

		public CarbonDateTimeViewModel(Guid workflowInstanceId, DataInstance dataInstance) : base(workflowInstanceId, dataInstance)
		{}
	}
}
