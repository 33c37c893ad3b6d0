/*
 * Groups the colours used to style page titles, headers, buttons, controls, separators and the
 * inner and outer workflow backgrounds. They are public fields with no values assigned here, so
 * whoever creates a palette must set each one.
 */
using Xamarin.Forms;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
    public class CarbonStylingPalette
    {
        public Color PageTitleBackgroundColor;
        public Color PageTitleForegroundColor;
        public Color HeaderBackgroundColor;
        public Color HeaderForegroundColor;
        public Color ButtonBackgroundColor;
        public Color ButtonForegroundColor;
        public Color ControlBackgroundColor;
        public Color ControlForegroundColor;
        public Color SeparatorColor;
        public Color WorkflowBackgroundColor;
        public Color OuterWorkflowBackgroundColor;
    }
}
