// Stand-in for Xamarin.Forms.ExportRendererAttribute of Xamarin.Forms.Platform.Android: names the
// Android renderer of an element type; Registrar.RegisterAll reads it from the assemblies.
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
