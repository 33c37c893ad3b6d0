/*
 * Sets colours on top of CeriumStylingResource and adds keyed styles to the resource dictionary
 * the base builds. Each colour property builds a new Color on every read, from a hex string or a
 * Color constant. GetResourceDictionary takes the base dictionary first, adds four named styles to
 * it and returns that same instance.
 */
using Xamarin.Forms;

namespace Syretia.Cerium.QuameDex.Services
{
	public class SyretiaStylingResourceService : CeriumStylingResource
	{
		#region Constants and Statics
		/// <summary>
		/// Static, so code can use it without an instance. Here it serves as the accent, the popup
		/// header accent and the outer stack background.
		/// </summary>
		public static Color SyretiaYellow {
			get { return Color.FromHex ("#AB9765"); }
		}
		#endregion

		#region Properties
		private Color LightGrey {
			get { return Color.FromHex ("#D9D9D9"); }
		}

		public override Color PrimaryColor {
			get { return Color.FromHex ("#FFFFFF"); }
		}

		public override Color SecondaryColor {
			get { return Color.FromHex ("#494E54");  }
		}

		public override Color AccentColor {
			get { return SyretiaYellow;  }
		}

		public override Color FourthColor {
			get { return Color.Black;  }
		}

		/// <summary>
		/// Device.OnPlatform takes values in iOS, Android, WinPhone order. This gives LightGrey on
		/// iOS and Android and PrimaryColor, which is white, on Windows Phone.
		/// </summary>
		public override Color InputBackgroundColor {
			get { return Device.OnPlatform (LightGrey, LightGrey, PrimaryColor); }
		}

		public override Color ChoicesControlBackgroundColor {
			get { return LightGrey;  }
		}

		public override Color ListViewChoicesControlPopupHeaderAccentColor {
			get { return SyretiaYellow;  }
		}
		#endregion

		#region Get
		public override ResourceDictionary GetResourceDictionary ()
		{
			// The keys added below must not already exist in this dictionary, because Add fails on
			// a duplicate key.
			var result = base.GetResourceDictionary ();

			// BaseResourceKey looks up its base style by the key "MainHomeMenuItem" at run time.
			// That key must resolve wherever this style is applied.
			result.Add ("ActionItemLabel", new Style (typeof(Label)) {
				BaseResourceKey = "MainHomeMenuItem"
			});

			result.Add ("RequestHistoryTitleLabel", new Style (typeof(Label)) {
				Setters = {
					new Setter {
						// LabelColor is inherited from CeriumStylingResource.
						Property = Label.TextColorProperty,
						Value = LabelColor,
					},
					new Setter {
						Property = Label.VerticalTextAlignmentProperty,
						Value = TextAlignment.Center,
					},
					new Setter {
						Property = Label.FontAttributesProperty,
						Value = FontAttributes.Bold
					},
					new Setter {
						Property = Label.FontSizeProperty,
						Value = Device.GetNamedSize (NamedSize.Medium, typeof(Label))
					},
				}
			});

			// The inline BasedOn style supplies the text colour. This style's own setters turn off
			// bold and use the small named font size.
			result.Add ("RequestHistoryDetailLabel", new Style (typeof(Label)) {
				BasedOn = new Style(typeof(Label)) {
					Setters = {
						new Setter {
							Property = Label.TextColorProperty,
							Value = LabelColor
						}
					}
				},
				Setters = {
					new Setter {
						Property = Label.FontAttributesProperty,
						Value = FontAttributes.None
					},
					new Setter {
						Property = Label.FontSizeProperty,
						Value = Device.GetNamedSize (NamedSize.Small, typeof(Label))
					},
				}
			});

			// Gives the outer stack the same yellow as AccentColor.
			result.Add ("RequestHistoryOuterStack", new Style (typeof(StackLayout)) {
				Setters = {
					new Setter {
						Property = VisualElement.BackgroundColorProperty,
						Value = SyretiaYellow
					},
				}
			});

			return result;
		}
		#endregion
	}
}
