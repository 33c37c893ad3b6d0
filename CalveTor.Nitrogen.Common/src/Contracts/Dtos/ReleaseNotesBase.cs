/*
 * Base for a catalogue of release notes, kept in a protected list, which finds the notes newer
 * than the version a user last saw and renders them for display. Queries filter and sort the list
 * by Version. The display methods walk the chosen notes and emit a version header, then either the
 * note's items or a placeholder. Plain text reuses ReleaseNote.ReleaseNoteItemsToString with its
 * two sections. The FormattedString path builds Xamarin.Forms spans through the overridable
 * GetFormattedStringSpansForReleaseNote, which splits items into four sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.Contracts.Dtos
{
	public abstract class ReleaseNotesBase
	{
		/// <summary>
		/// Every public method reads this list without a null check, so it must be assigned before
		/// any of them is called.
		/// </summary>
		protected List<ReleaseNote> ReleaseNotes;

		/// <summary>
		/// Keeps only notes strictly newer than lastVersion, newest first when ordered. For
		/// example, notes 1.0, 1.1 and 1.2 with lastVersion 1.0 yield 1.2, then 1.1. The query is
		/// deferred, so it sees the list as it is when enumerated.
		/// </summary>
		public IEnumerable<ReleaseNote> GetAllReleaseNoteSinceLastVersionSeen(Version lastVersion, bool ordered = true)
		{
			if (ordered)
			{
				return ReleaseNotes.Where(n => n.Version > lastVersion).OrderByDescending(n => n.Version);
			}
			
			return ReleaseNotes.Where(n => n.Version > lastVersion);
		}

		public IEnumerable<ReleaseNote> GetAllReleaseNotes(bool ordered = true)
		{
			if (ordered)
			{
				return ReleaseNotes.OrderByDescending(n => n.Version);
			}

			return ReleaseNotes;
		}

		/// <summary>
		/// Ordering is skipped because Any only needs to find one match.
		/// </summary>
		public bool HasUnseenReleaseNoteSinceLastVersionSeen(Version lastVersion)
		{
			return this.GetAllReleaseNoteSinceLastVersionSeen(lastVersion, false).Any();
		}

		public ReleaseNote GetReleaseNoteForCurrentVersion()
		{
			return GetReleaseNoteForVersion(ApplicationInformation.Current.ApplicationVersion);
		}

		/// <summary>
		/// Version equality compares every component, so 1.2 does not match 1.2.0. Returns null
		/// when no note matches.
		/// </summary>
		public ReleaseNote GetReleaseNoteForVersion(Version version)
		{
			return ReleaseNotes.FirstOrDefault(n => n.Version == version);
		}

		public virtual string AllReleaseNoteSinceLastVersionSeenDisplayString(
			Version lastSeenVersion,
			string versionSeperatorToken = "#",
			string releaseNoteItemSeperatorToken = "*",
			string noReleaseNoteItemForThisPlatform = "-")
		{
			var allReleaseNoteSinceLastVersionSeen = this.GetAllReleaseNoteSinceLastVersionSeen(lastSeenVersion);

			var sbRelease = new StringBuilder();

			foreach (var note in allReleaseNoteSinceLastVersionSeen)
			{
				// Each note gets a header such as "# 1.2:", followed by its items or, when none
				// apply to this platform, the placeholder line.
				sbRelease.AppendLine($"{versionSeperatorToken} {note.Version}:");
				string result = note.ReleaseNoteItemsToString(releaseNoteItemSeperatorToken);
				if (!string.IsNullOrWhiteSpace(result))
				{
					sbRelease.AppendLine((result) ?? "");
				}
				else
				{
					sbRelease.AppendLine((noReleaseNoteItemForThisPlatform) ?? "");
				}
			}
			return sbRelease.ToString();
		}

		public virtual FormattedString AllReleaseNoteSinceLastVersionSeenFormattedString(
			Version lastSeenVersion,
			string versionSeperatorToken = "#",
			string releaseNoteItemSeperatorToken = "*",
			string noReleaseNoteItemForThisPlatform = "-")
		{
			var allReleaseNoteSinceLastVersionSeen = this.GetAllReleaseNoteSinceLastVersionSeen(lastSeenVersion);

			return GetFormattedString(versionSeperatorToken, releaseNoteItemSeperatorToken, noReleaseNoteItemForThisPlatform, allReleaseNoteSinceLastVersionSeen);
		}

		/// <summary>
		/// Renders every note, not only the unseen ones, newest first.
		/// </summary>
		public virtual FormattedString AllReleaseNoteFormattedString(
			string versionSeperatorToken = "#",
			string releaseNoteItemSeperatorToken = "*",
			string noReleaseNoteItemForThisPlatform = "-")
		{
			var allReleaseNoteSinceLastVersionSeen = this.GetAllReleaseNotes();

			return GetFormattedString(versionSeperatorToken, releaseNoteItemSeperatorToken, noReleaseNoteItemForThisPlatform, allReleaseNoteSinceLastVersionSeen);
		}

		/// <summary>
		/// Each note yields a bold medium header span, then either a small placeholder span on the
		/// same line or a newline span followed by the section spans, then a closing newline span.
		/// For example, a note 1.2 with no items for this platform reads "# 1.2:-" followed by a
		/// line break.
		/// </summary>
		private FormattedString GetFormattedString(string versionSeperatorToken, string releaseNoteItemSeperatorToken, string noReleaseNoteItemForThisPlatform, IEnumerable<ReleaseNote> allVersionSinceLastSeenNote)
		{
			var formatedString = new FormattedString();
			foreach (var note in allVersionSinceLastSeenNote)
			{
				formatedString.Spans.Add(new Span
				{
					Text = $"{versionSeperatorToken} {note.Version}:",
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					FontAttributes = FontAttributes.Bold
				});
				var formattedStringSpansForReleaseNote = this.GetFormattedStringSpansForReleaseNote(note, releaseNoteItemSeperatorToken);
				if (formattedStringSpansForReleaseNote.Count == 0)
				{
					formatedString.Spans.Add(new Span()
					{
						Text = (noReleaseNoteItemForThisPlatform) ?? "",
						FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
					});
				}
				else
				{
					formatedString.Spans.Add(new Span()
					{
						Text = "\n",
					});
					foreach (var formatedStringSpan in formattedStringSpansForReleaseNote)
					{
						formatedString.Spans.Add(formatedStringSpan);
					}
				}
				formatedString.Spans.Add(new Span
				{
					Text = "\n"
				});
			}
			return formatedString;
		}

		/// <summary>
		/// Splits items into New Features, Improvements, Issues Fixed and Misc, always output in
		/// that order. Each section with lines gives an italic header span and a span holding its
		/// lines. Unlike the plain text path, improvements get their own section here.
		/// </summary>
		protected virtual List<Span> GetFormattedStringSpansForReleaseNote(ReleaseNote note, string seperatorToken, bool platformOnly = true)
		{
			var sbNewFeatures = new StringBuilder();
			var sbImprovements = new StringBuilder();
			var sbIssuesFixed = new StringBuilder();
			var sbMisc = new StringBuilder();

			var validReleaseNoteItems = !platformOnly
				? note.AllReleaseNoteItems
				: note.GetPlatformSpecificReleaseNoteItems();

			foreach (var validReleaseNoteItem in validReleaseNoteItems)
			{
				string relaseNoteString = seperatorToken + " " + validReleaseNoteItem.Description;
				switch (validReleaseNoteItem.ReleaseNoteItemType)
				{
					case ReleaseNoteItemType.NewFeature:
						sbNewFeatures.AppendLine(relaseNoteString);
						break;
					case ReleaseNoteItemType.Improvement:
						sbImprovements.AppendLine(relaseNoteString);
						break;
					case ReleaseNoteItemType.BugFix:
						sbIssuesFixed.AppendLine(relaseNoteString);
						break;
					// Any type without its own case, including values other than the three named
					// ones, is listed under Misc.
					default:
						sbMisc.AppendLine(relaseNoteString);
						break;
				}
			}

			// Stays empty when no item passes the filter, which GetFormattedString treats as the
			// cue to show the placeholder.
			var releaseNoteSpanList = new List<Span>();
			if (!string.IsNullOrWhiteSpace(sbNewFeatures.ToString()))
			{
				// The leading newline, together with the line break that ends the previous span,
				// leaves a blank line before each section header.
				releaseNoteSpanList.Add(new Span()
				{
					Text = "\n[New Features]\n",
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Italic
				});
				releaseNoteSpanList.Add(new Span()
				{
					Text = sbNewFeatures.ToString(),
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				});
			}

			if (!string.IsNullOrWhiteSpace(sbImprovements.ToString()))
			{
				releaseNoteSpanList.Add(new Span()
				{
					Text = "\n[Improvements]\n",
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Italic
				});
				releaseNoteSpanList.Add(new Span()
				{
					Text = sbImprovements.ToString(),
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				});
			}

			if (!string.IsNullOrWhiteSpace(sbIssuesFixed.ToString()))
			{
				releaseNoteSpanList.Add(new Span()
				{
					Text = "\n[Issues Fixed]\n",
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Italic
				});
				releaseNoteSpanList.Add(new Span()
				{
					Text = sbIssuesFixed.ToString(),
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				});
			}

			if (!string.IsNullOrWhiteSpace(sbMisc.ToString()))
			{
				releaseNoteSpanList.Add(new Span()
				{
					Text = "\n[Misc]\n",
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					FontAttributes = FontAttributes.Italic
				});
				releaseNoteSpanList.Add(new Span()
				{
					Text = sbMisc.ToString(),
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				});
			}

			return releaseNoteSpanList;
		}
	}
}
