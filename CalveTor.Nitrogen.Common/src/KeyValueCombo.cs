namespace CalveTor.Nitrogen.Common
{
	/// <summary>
	/// A key with its value.
	/// </summary>
	public class KeyValueCombo<TKey, TValue>
	{
		public KeyValueCombo(TKey key, TValue value)
		{
			Key = key;
			Value = value;
		}

		public TKey Key { get; private set; }

		public TValue Value { get; private set; }
	}
}
