namespace CalveTor.Carbon
{
    using System;
    using System.CodeDom.Compiler;

    [Flags]
    [GeneratedCode("Carbon", "1.0.0.0")]
    public enum PresentationTargets
    {
        WebsiteDesktop = 1,
        AndroidPhone = 2,
        WindowsPhone = 4,
        IPhone = 8
    }

}
