namespace CalveTor.Carbon
{
    using System;
    using System.CodeDom.Compiler;

    [Flags]
    [GeneratedCode("Carbon", "1.0.0.0")]
    public enum PageArea
    {
        Page = 1,
        StaticTitle = 2,
        StaticHeader = 4,
        ScrollingHeader = 8,
        ScrollingFooter = 16,
        StaticFooter = 32,
        Default = 0,
        ScrollingTitle = 64,
        PageHeaderLeft = 128,
        PageHeaderRight = 256,
        ItemDetail = 512
    }



}
