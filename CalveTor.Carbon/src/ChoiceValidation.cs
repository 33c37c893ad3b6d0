namespace CalveTor.Carbon
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Carbon", "1.0.0.0")]
    public abstract class ChoiceValidation : CarbonObject, IVisitable
    {
    }
}
