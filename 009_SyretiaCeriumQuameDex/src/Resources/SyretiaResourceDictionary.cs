using Xamarin.Forms;

using Syretia.Samarium.Resourcing;

namespace Syretia.Cerium.QuameDex.Resources
{
	/// <summary>
	/// Maps eight tenant colours onto the fifteen Samarium palette slots plus the yes, no and ok
	/// colours, so several slots share a colour.
	/// </summary>
	internal class SyretiaResourceDictionary : SamariumResourceDictionary
	{
		#region Fields
		private readonly Color _red;
		private readonly Color _green;
		private readonly Color _okColor;
		private readonly Color _syretiaBlue;
		private readonly Color _lightBlue;
		private readonly Color _mediumBlue;
		private readonly Color _syretiaOrange;
		private readonly Color _white;
		#endregion

		#region Properties
		/// <summary>
		/// These overrides read fields set in the constructor body. If the base constructor reads
		/// any of these properties, it gets default(Color), because the body has not run yet.
		/// </summary>
		public override Color SamariumPrimaryColor { get { return _syretiaBlue; } }

		public override Color SamariumSecondaryColor { get { return _lightBlue; } }

		public override Color SamariumTertiaryColor { get { return _mediumBlue; } }

		public override Color SamariumQuaternaryColor { get { return _syretiaOrange; } }

		public override Color SamariumQuinaryColor { get { return _white; } }

		public override Color SamariumPrimaryAccentColor { get { return _mediumBlue; } }

		public override Color SamariumSecondaryAccentColor { get { return _syretiaBlue; } }

		public override Color SamariumTertiaryAccentColor { get { return _lightBlue; } }

		public override Color SamariumQuaternaryAccentColor { get { return _white; } }

		public override Color SamariumQuinaryAccentColor { get { return _syretiaOrange; } }

		public override Color SamariumPrimaryTextColor { get { return _white; } }

		public override Color SamariumSecondaryTextColor { get { return _syretiaOrange; } }

		public override Color SamariumTertiaryTextColor { get { return _syretiaBlue; } }

		public override Color SamariumQuaternaryTextColor { get { return _mediumBlue; } }

		public override Color SamariumQuinaryTextColor { get { return _lightBlue; } }

		public override Color SamariumYesColor { get { return _green; } }

		public override Color SamariumNoColor { get { return _red; } }

		public override Color SamariumOkColor { get { return _okColor; } }
		#endregion

		#region Constructors
		/// <summary>
		/// The optional dictionary is passed straight to the base constructor; this class does
		/// nothing else with it.
		/// </summary>
		public SyretiaResourceDictionary(ResourceDictionary dictionaryToMergeWith = null)
			: base(dictionaryToMergeWith)
		{
			// Color.FromHex accepts the hex digits without a leading '#', unlike the "#" form used
			// in the styling service.
			_red = Color.FromHex("C1292E");
			_green = Color.FromHex("44AF69");
			_okColor = Color.FromHex("1C77C8");
			_syretiaBlue = Color.FromHex("1564AB");
			_lightBlue = Color.FromHex("E7ECEF");
			_mediumBlue = Color.FromHex("3DADE2");
			_syretiaOrange = Color.FromHex("FF8000");
			_white = Color.FromHex("FFFFFF");
		}
		#endregion
	}
}
