// Stand-in for the Satori MailRoom Toolkit (US): ZIPAssembly certifies one address at a time,
// through the certification that AddressCertifier holds.
namespace Satori.MailRoomToolKit.US
{
    public class ZIPAssembly : USTaskAssembly
    {
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string PreDirectional { get; set; }
        public string PostDirectional { get; set; }
        public string UnitDesignator { get; set; }
        public string CarrierRoute { get; private set; }
        public string LOTNumber { get; private set; }
        public string DeliveryPointCheckDigit { get; private set; }
        public int ErrorCode { get; private set; }
        public string ErrorCodeString { get; private set; }

        public void ClearAddress()
        {
            AddressLine1 = AddressLine2 = City = State = ZipCode = string.Empty;
            PreDirectional = PostDirectional = UnitDesignator = string.Empty;
            CarrierRoute = LOTNumber = DeliveryPointCheckDigit = ErrorCodeString = string.Empty;
            ErrorCode = 0;
        }

        /// <summary>
        /// AddressLine1 is the primary line. The line keeps only the parts it came with;
        /// directionals and unit come back standardized in their own properties.
        /// </summary>
        public void CheckAddress()
        {
            RequireTask();
            CertifiedAddress address = AddressCertifier.Certify(AddressLine1, AddressLine2, City, State, ZipCode,
                PreDirectional, PostDirectional, UnitDesignator, true);
            AddressLine1 = address.PrimaryLine;
            AddressLine2 = address.OtherLine;
            City = address.City;
            State = address.State;
            ZipCode = address.Zip;
            PreDirectional = address.PreDirectional;
            PostDirectional = address.PostDirectional;
            UnitDesignator = address.Unit;
            CarrierRoute = address.CarrierRoute;
            LOTNumber = address.LOT;
            DeliveryPointCheckDigit = address.DPC;
            ErrorCode = address.ErrorCode;
            ErrorCodeString = address.ErrorText;
        }
    }
}
