/*
 * Holds one version's release note items, picks out the ones for the running platform and renders
 * them as plain text in two sections. ReleaseNoteItemsToString does its filtering through
 * GetPlatformSpecificReleaseNoteItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public class ReleaseNote
	{
		public Version Version;
		public List<ReleaseNoteItem> AllReleaseNoteItems;

		public ReleaseNote(Version version, List<ReleaseNoteItem> allReleaseNoteItems)
		{
			Version = version;
			AllReleaseNoteItems = allReleaseNoteItems;
		}

		/// <summary>
		/// On iOS and Android, only items whose matching flag is set pass. On any other platform,
		/// every item passes unfiltered. The result is a lazy query over AllReleaseNoteItems.
		/// </summary>
		public IEnumerable<ReleaseNoteItem> GetPlatformSpecificReleaseNoteItems()
		{
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					return AllReleaseNoteItems.Where(i => i.AppliesToIos);
				case Device.Android:
					return AllReleaseNoteItems.Where(i => i.AppliesToDroid);
				default:
					return AllReleaseNoteItems;
			}
		}

		public string ReleaseNoteItemsToString(string seperatorToken, bool platformOnly = true)
		{
			var sbNewFeatures = new StringBuilder();
			var sbIssuesFixed = new StringBuilder();
			var sbRelease = new StringBuilder();

			var validReleaseNoteItems = !platformOnly
				? AllReleaseNoteItems
				: GetPlatformSpecificReleaseNoteItems();

			foreach (var validReleaseNoteItem in validReleaseNoteItems)
			{
				// Only two sections exist here, and any type other than NewFeature goes under
				// Issues Fixed. For example, a NewFeature "A" and another item "B" with token "*"
				// give "[New Features]", "* A", a blank line, "[Issues Fixed]", "* B" and a blank
				// line.
				if (validReleaseNoteItem.ReleaseNoteItemType == ReleaseNoteItemType.NewFeature)
				{
					sbNewFeatures.AppendLine(seperatorToken + " " + validReleaseNoteItem.Description);
				}
				else
				{
					sbIssuesFixed.AppendLine(seperatorToken + " " + validReleaseNoteItem.Description);
				}
			}

			// A section with no lines gets no header, so the result is an empty string when no
			// item passes the filter.
			if (!string.IsNullOrWhiteSpace(sbNewFeatures.ToString()))
			{
				sbRelease.AppendLine("[New Features]");
				sbRelease.AppendLine(sbNewFeatures.ToString());
			}

			if (!string.IsNullOrWhiteSpace(sbIssuesFixed.ToString()))
			{
				sbRelease.AppendLine("[Issues Fixed]");
				sbRelease.AppendLine(sbIssuesFixed.ToString());
			}

			return sbRelease.ToString();
		}
	}
}
