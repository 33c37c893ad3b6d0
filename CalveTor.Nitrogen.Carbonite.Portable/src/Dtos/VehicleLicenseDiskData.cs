/*
 * Splits a percent-delimited license disk string into its vehicle fields whenever RawData is
 * assigned. Each parse first marks the decode as failed and blanks every field, then fills all
 * fields only when the whole string matches. A failed or throwing parse therefore leaves all
 * properties empty and DecodeSuccess false.
 */
using System;
using System.Text.RegularExpressions;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Dtos
{
	public class VehicleLicenseDiskData
	{
		// [%PROCESS_ID%][%TYPE_ID%][RightsOfficeNumber]%DiskNo%PlateNo%RegNo%Description%Make%Model%Color%VlNo%EngineNo%Expiry%[ExtraDetail]
	    private string _rawData;
	    public string RawData
	    {
	        get { return _rawData; }
	        set
	        {
	            _rawData = value;
	            ExtractData();
	        }
	    }
	    
        public bool DecodeSuccess { get; private set; }

		public string TypeId1 { get; private set;}
		public string TypeId2 { get; private set;}
		public string TypeId3 { get; private set;}
		public string TypeId4 { get; private set; }
		public string DiskNumber { get; private set;}
		public string LicensePlateNumber { get; private set;}
		public string VehicleRegistrationNumber { get; private set;}
		public string VehicleDescription { get; private set;}
		public string Make { get; private set;}
		public string Model { get; private set;}
		public string Color { get; private set;}
		public string Vin { get; private set;}
		public string EngineNumber { get; private set;}
		public string ExpiryDate { get; private set;}
		/// <summary>
		/// Unlike the other properties, this one can also be set from outside, but every RawData
		/// assignment resets or overwrites it.
		/// </summary>
		public string ExtraDetail { get; set; }

	    private void ExtractData()
	    {
	        try
	        {
	            // Resetting before matching ensures that a rejected string never keeps values
	            // decoded from an earlier one.
	            DecodeSuccess = false;
	            ClearValues();
	            // The text must start with '%' and hold fourteen '%'-terminated fields, any of
	            // which may be empty but none may contain '%'. The remainder after the fifteenth
	            // '%' becomes ExtraDetail and may hold only word characters, '|' and '%'. For
	            // example, "%t1%t2%t3%t4%D1%P1%R1%Sedan%Mk%Md%Red%V1%E1%X1%" decodes with
	            // ExtraDetail "", while a space in that tail makes the whole match fail.
	            var match =
	                Regex.Match(_rawData,
	                    @"^\%(?<TypeId1>[^\%]*)\%(?<TypeId2>[^\%]*)\%(?<TypeId3>[^\%]*)\%(?<TypeId4>[^\%]*)\%(?<DiskNo>[^\%]*)\%(?<PlateNo>[^\%]*)\%(?<RegNo>[^\%]*)\%(?<Desc>[^\%]*)\%(?<Make>[^\%]*)\%(?<Model>[^\%]*)\%(?<Color>[^\%]*)\%(?<VIN>[^\%]*)\%(?<EngineNo>[^\%]*)\%(?<Expiry>[^\%]*)\%(?<ExtraDetail>[\w|\%]*)$");
	            if (!match.Success)
	                return;

	            TypeId1 = match.Groups["TypeId1"].Value;
	            TypeId2 = match.Groups["TypeId2"].Value;
	            TypeId3 = match.Groups["TypeId3"].Value;
	            TypeId4 = match.Groups["TypeId4"].Value;
	            DiskNumber = match.Groups["DiskNo"].Value;
	            LicensePlateNumber = match.Groups["PlateNo"].Value;
	            VehicleRegistrationNumber = match.Groups["RegNo"].Value;
	            VehicleDescription = match.Groups["Desc"].Value;
	            Make = match.Groups["Make"].Value;
	            Model = match.Groups["Model"].Value;
	            Color = match.Groups["Color"].Value;
	            Vin = match.Groups["VIN"].Value;
	            EngineNumber = match.Groups["EngineNo"].Value;
	            ExpiryDate = match.Groups["Expiry"].Value;
	            ExtraDetail = match.Groups["ExtraDetail"].Value;

	            DecodeSuccess = true;
	        }
	        catch (Exception e)
	        {
	            // A null RawData throws inside Regex.Match and ends up logged here, with all
	            // fields already blanked.
	            Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
	        }
            
	    }

	    private void ClearValues()
	    {
            TypeId1 = string.Empty;
            TypeId2 = string.Empty;
            TypeId3 = string.Empty;
            TypeId4 = string.Empty;
	        DiskNumber = string.Empty;
	        LicensePlateNumber = string.Empty;
	        VehicleRegistrationNumber = string.Empty;
	        VehicleDescription = string.Empty;
	        Make = string.Empty;
	        Model = string.Empty;
	        Color = string.Empty;
	        Vin = string.Empty;
	        EngineNumber = string.Empty;
	        ExpiryDate = string.Empty;
	        ExtraDetail = string.Empty;
        }

	}
}
