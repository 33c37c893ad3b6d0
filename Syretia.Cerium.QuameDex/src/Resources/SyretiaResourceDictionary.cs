/*
 * Supplies one fixed palette of eight colours and maps each colour slot of
 * SamariumResourceDictionary onto one of them. The slots are five primary-to-quinary colours, five
 * accent colours, five text colours, and yes, no and ok. Most palette colours fill several slots.
 * Red, green and the ok colour each fill only one.
 */
using Xamarin.Forms;

using Syretia.Samarium.Resourcing;

namespace Syretia.Cerium.QuameDex.Resources
{
	/// <summary>
	/// Only overrides colour slots and passes the optional dictionary through; it adds no other
	/// members.
	/// </summary>
	public class SyretiaResourceDictionary : SamariumResourceDictionary
	{
		#region Fields
		/// <summary>
		/// The hex strings omit the leading '#', which Color.FromHex accepts. Each field is set
		/// once per instance by its initializer.
		/// </summary>
		private readonly Color _red = Color.FromHex("C1292E");
		private readonly Color _green = Color.FromHex("44AF69");
		/// <summary>
		/// Kept separate from _syretiaBlue, although both are blues, so the ok colour can change
		/// without changing the primary colour.
		/// </summary>
		private readonly Color _okColor = Color.FromHex("1C77C8");
		private readonly Color _syretiaBlue = Color.FromHex("1564AB");
		private readonly Color _lightBlue = Color.FromHex("E7ECEF");
		private readonly Color _mediumBlue = Color.FromHex("3DADE2");
		private readonly Color _syretiaOrange = Color.FromHex("FF8000");
		private readonly Color _white = Color.FromHex("FFFFFF");
		#endregion

		#region Properties
		/// <summary>
		/// These overrides read fields set by their initializers, which run before the base
		/// constructor, so the base constructor reads these colours too.
		/// </summary>
		public override Color SamariumPrimaryColor { get { return _syretiaBlue; } }

		public override Color SamariumSecondaryColor { get { return _lightBlue; } }

		public override Color SamariumTertiaryColor { get { return _mediumBlue; } }

		public override Color SamariumQuaternaryColor { get { return _syretiaOrange; } }

		public override Color SamariumQuinaryColor { get { return _white; } }

		/// <summary>
		/// The accent slots draw on the same five colours as the primary-to-quinary slots, in a
		/// different order.
		/// </summary>
		public override Color SamariumPrimaryAccentColor { get { return _mediumBlue; } }

		public override Color SamariumSecondaryAccentColor { get { return _syretiaBlue; } }

		public override Color SamariumTertiaryAccentColor { get { return _lightBlue; } }

		public override Color SamariumQuaternaryAccentColor { get { return _white; } }

		public override Color SamariumQuinaryAccentColor { get { return _syretiaOrange; } }

		/// <summary>
		/// The primary text colour is white, the same as the quinary colour.
		/// </summary>
		public override Color SamariumPrimaryTextColor { get { return _white; } }

		public override Color SamariumSecondaryTextColor { get { return _syretiaOrange; } }

		public override Color SamariumTertiaryTextColor { get { return _syretiaBlue; } }

		public override Color SamariumQuaternaryTextColor { get { return _mediumBlue; } }

		public override Color SamariumQuinaryTextColor { get { return _lightBlue; } }

		/// <summary>
		/// Yes, no and ok are the only slots that use _green, _red and _okColor.
		/// </summary>
		public override Color SamariumYesColor { get { return _green; } }

		public override Color SamariumNoColor { get { return _red; } }

		public override Color SamariumOkColor { get { return _okColor; } }
		#endregion

		#region Constructors
		/// <summary>
		/// The dictionary to merge with is optional and defaults to null. It goes unchanged to the
		/// base constructor.
		/// </summary>
		public SyretiaResourceDictionary(ResourceDictionary dictionaryToMergeWith = null)
			: base(dictionaryToMergeWith)
		{
		}
		#endregion
	}
}
