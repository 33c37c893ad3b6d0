using Xamarin.Forms;

namespace CalveTor.Nitrogen.Common.ExtensionMethods
{
    public static class ElementExtensionMethods
    {
        /// <summary>
        /// Names the element "{type}.{carbon name}" (".{modifier}" added when given) in StyleId,
        /// and gives it the application's style of that key, where one is defined.
        /// </summary>
        public static void ApplyTypeAndCarbonNameAsStyleId(this VisualElement element, string carbonName, string styleModifier = null)
        {
            var styleId = $"{element.GetType().Name}.{carbonName}";
            if (!string.IsNullOrEmpty(styleModifier))
            {
                styleId += "." + styleModifier;
            }

            element.StyleId = styleId;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(styleId, out var style) && style is Style elementStyle)
            {
                element.Style = elementStyle;
            }
        }
    }
}
