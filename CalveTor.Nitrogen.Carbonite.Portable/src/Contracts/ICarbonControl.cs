namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	/// <summary>
	/// Exposes a binding context that can be updated by any given Control. Useful due to the lack of true Generics on controls.
	/// Also useful when using generid DataTemplates as you can simply update the binding context of an existing control rather than
	/// switching out the actual control being used.
	/// </summary>
	public interface ICarbonControl
	{
		object BindingContext { get; set; }
	}
}
