namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	/* 
		*		VEHICLE DAMAGE INSTANCE 
		*		 						
		*		most of these messages are dealing with a single instance of vehicle damage!
		*		such messages are suffixed with the words instance, single and others like that 
	*/
	
	/// <summary>
	/// Occurs when carbon clicked the + new image button to add a new photo...
	/// </summary>
	public class VehicleDamageAddPhotoCommand
	{
	}
}
