/*
 * Decodes percent-delimited text into fifteen named fields. Each assignment to RawData reruns
 * ExtractData, which first clears every field and ParseException. It fills the fields only when
 * the whole string matches; otherwise they stay empty and DecodeSuccess stays false.
 */
using System;
using System.Text.RegularExpressions;

namespace CalveTor.Carbon.Data
{
    public class VehicleLicenseDiskData
    {
        private string _rawData;

        public string RawData
        {
            get
            {
                return _rawData;
            }
            
            set
            {
                _rawData = value;
                ExtractData();
            }
        }

        public bool DecodeSuccess { get; private set; }

        public string TypeId1 { get; private set; }

        public string TypeId2 { get; private set; }

        public string TypeId3 { get; private set; }

        public string TypeId4 { get; private set; }

        public string DiskNumber { get; private set; }

        public string LicensePlateNumber { get; private set; }

        public string VehicleRegistrationNumber { get; private set; }

        public string VehicleDescription { get; private set; }

        public string Make { get; private set; }

        public string Model { get; private set; }

        public string Color { get; private set; }

        public string Vin { get; private set; }

        public string EngineNumber { get; private set; }

        public string ExpiryDate { get; private set; }

        /// <summary>
        /// Unlike the other decoded fields, this one has a public setter, so callers can change it
        /// after decoding; the next RawData assignment overwrites it.
        /// </summary>
        public string ExtraDetail { get; set; }
        
        public string ParseException { get; private set; }

        private void ExtractData()
        {
            try
            {
                DecodeSuccess = false;
                ClearValues();
                // The text must start with "%" and hold fourteen fields, each ended by "%",
                // possibly empty and free of "%". A tail of word characters, "|" or "%" follows
                // and becomes ExtraDetail. For example, "%a%b%c%d%1%P%R%D%M%O%C%V%E%X%" matches
                // with an empty ExtraDetail.
                var m = Regex.Match(
                    _rawData,
                    "^\\%(?<TypeId1>[^\\%]*)\\%(?<TypeId2>[^\\%]*)\\%(?<TypeId3>[^\\%]*)\\%(?<TypeId4>[^\\%]*)\\%(?<DiskNo>[^\\%]*)\\%(?<PlateNo>[^\\%]*)\\%(?<RegNo>[^\\%]*)\\%(?<Desc>[^\\%]*)\\%(?<Make>[^\\%]*)\\%(?<Model>[^\\%]*)\\%(?<Color>[^\\%]*)\\%(?<VIN>[^\\%]*)\\%(?<EngineNo>[^\\%]*)\\%(?<Expiry>[^\\%]*)\\%(?<ExtraDetail>[\\w|\\%]*)$");
                if (!m.Success)
                {
                    return;
                }

                TypeId1 = m.Groups[nameof(TypeId1)].Value;
                TypeId2 = m.Groups[nameof(TypeId2)].Value;
                TypeId3 = m.Groups[nameof(TypeId3)].Value;
                TypeId4 = m.Groups[nameof(TypeId4)].Value;
                // Some group names differ from the property names, so those groups are looked up
                // by literal strings; nameof is used only where the names agree.
                DiskNumber = m.Groups["DiskNo"].Value;
                LicensePlateNumber = m.Groups["PlateNo"].Value;
                VehicleRegistrationNumber = m.Groups["RegNo"].Value;
                VehicleDescription = m.Groups["Desc"].Value;
                Make = m.Groups[nameof(Make)].Value;
                Model = m.Groups[nameof(Model)].Value;
                Color = m.Groups[nameof(Color)].Value;
                Vin = m.Groups["VIN"].Value;
                EngineNumber = m.Groups["EngineNo"].Value;
                ExpiryDate = m.Groups["Expiry"].Value;
                ExtraDetail = m.Groups[nameof(ExtraDetail)].Value;

                DecodeSuccess = true;
            }
            catch (Exception ex)
            {
                // Null RawData ends up here because Regex.Match throws on null input, so the
                // fields stay cleared and DecodeSuccess stays false.
                ParseException = "Exception: " + ex.Message;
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
            // Clearing ParseException here keeps a message from an earlier failure from surviving
            // a later successful decode.
            ParseException = null;
        }
    }
}
