using System;
using System.CodeDom.Compiler;

namespace CalveTor.Carbon
{
    [Flags]
    [GeneratedCode("Carbon", "1.0.0.0")]
    public enum DamageType
    {
        Scratch = 1,
        
        Dent = 2,
        
        Rust = 4,
        
        PartMissing = 8
    }
}
