using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalveTor.Nitrogen.Common
{
	/// <summary>
	/// An observable collection that takes many items with one change notification.
	/// </summary>
	public class RangeObservableCollection<T> : ObservableCollection<T>
	{
		public void AddRange(IEnumerable<T> items)
		{
			foreach (var item in items)
			{
				Items.Add(item);
			}

			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Replaces all items with the given ones.
		/// </summary>
		public void Reset(IEnumerable<T> items)
		{
			Items.Clear();
			AddRange(items);
		}
	}
}
