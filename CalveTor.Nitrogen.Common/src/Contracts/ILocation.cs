/*
 * A mutable latitude and longitude pair held as doubles.
 */
namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface ILocation
	{
		double Latitude { get; set; }

		double Longitude { get; set; }
	}
}
