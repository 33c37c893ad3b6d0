/*
 * Describes one release note entry: its text, its type and the platforms it is shown on. Each
 * platform flag defaults to true and is set only through the constructor.
 */
namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class ReleaseNoteItem
	{
		public bool AppliesToDroid { get; private set; }
		public bool AppliesToWin { get; private set; }
		public bool AppliesToIos { get; private set; }
		public string Description;
		public ReleaseNoteItemType ReleaseNoteItemType;

		public ReleaseNoteItem(
			string description,
			ReleaseNoteItemType type,
			bool appliesToDroid = true,
			bool appliesToWin = true,
			bool appliesToIos = true)
		{
			Description = description;
			ReleaseNoteItemType = type;
			AppliesToDroid = appliesToDroid;
			AppliesToWin = appliesToWin;
			AppliesToIos = appliesToIos;
		}
	}
}
