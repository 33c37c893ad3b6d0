using Xamarin.Forms;

namespace Syretia.Samarium.CustomEffects
{
    public static class EffectExtensions
    {
        /// <summary>
        /// Adds a new effect of the type to the element, drawn in the given direction.
        /// </summary>
        public static void ApplyEffect<T>(this Element element, EffectFlow flow) where T : Shadow, new()
        {
            element.Effects.Add(new T { Flow = flow });
        }
    }
}
