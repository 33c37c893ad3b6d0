/*
 * JSON type-name handling modes numbered 0 to 4, then Xml fixed at 10.
 */
namespace CalveTor.Nitrogen.Common
{
	public enum SerializationType
	{
		JsonTypeNameHandlingNone,

		JsonTypeNameHandlingObjects,

		JsonTypeNameHandlingArrays,

		JsonTypeNameHandlingAll,

		JsonTypeNameHandlingAuto,

		Xml = 10
	}
}
