// Stand-in for the Satori MailRoom Toolkit (US): the names of the fields of an address record.
namespace Satori.MailRoomToolKit.US
{
    public static class USFields
    {
        public static class CASS
        {
            public const string Name = "Name";
            public const string PrimaryAddress = "PrimaryAddress";
            public const string City = "City";
            public const string State = "State";
            public const string Zip = "Zip";
            public const string CarrierRoute = "CarrierRoute";
            public const string LOT = "LOT";
            public const string DPC = "DPC";
            public const string CassErrorCode = "CassErrorCode";
            public const string ErrorText = "ErrorText";
        }

        public static class Move
        {
            public const string UserField = "UserField";
            public const string MoveMarker = "MoveMarker";
            public const string RecordID = "RecordID";
            public const string Name = CASS.Name;
            public const string PrimaryAddress = CASS.PrimaryAddress;
            public const string City = CASS.City;
            public const string State = CASS.State;
            public const string Zip = CASS.Zip;
            public const string CarrierRoute = CASS.CarrierRoute;
            public const string LOT = CASS.LOT;
            public const string DPC = CASS.DPC;
            public const string CassErrorCode = CASS.CassErrorCode;
            public const string ErrorText = CASS.ErrorText;
        }

        public static class Presort
        {
            public const string MarkPresort = "MarkPresort";
            public const string UserField = Move.UserField;
            public const string Name = CASS.Name;
            public const string PrimaryAddress = CASS.PrimaryAddress;
            public const string City = CASS.City;
            public const string State = CASS.State;
            public const string Zip = CASS.Zip;
            public const string PresortBarCode = "PresortBarCode";
            public const string PresortZip = "PresortZip";
            public const string PresortErrorCode = "PresortErrorCode";
            public const string PresortAddressOrder = "PresortAddressOrder";
            public const string PresortValidAddress = "PresortValidAddress";
        }
    }
}
