using System;

namespace CalveTor.Nitrogen.Common.Annotations
{
    /// <summary>
    /// Marks a task or collection whose items are never null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ItemNotNullAttribute : Attribute
    {
    }
}
