// Stand-in for the Satori MailRoom Toolkit (US): the names of the task properties that
// SetProperty takes.
namespace Satori.MailRoomToolKit.US
{
    public static class USProperties
    {
        public static class CASS
        {
            public const string IPAddress = "IPAddress";
            public const string InputFlds = "InputFlds";
            public const string OutputFlds = "OutputFlds";
            public const string RecordBlockCount = "RecordBlockCount";
            public const string RecordCount = "RecordCount";
            public const string ListName = "ListName";
            public const string OutputSuiteBarCode = "OutputSuiteBarCode";
            public const string UseNonUpdateFile = "UseNonUpdateFile";
            public const string UseElotSort = "UseElotSort";
            public const string ReturnShortStreetAbbr = "ReturnShortStreetAbbr";
            public const string CalculateDataQualityStar = "CalculateDataQualityStar";
            public const string OutputCassMajor = "OutputCassMajor";
            public const string MenuDrawerOption = "MenuDrawerOption";
            public const string NewZipCadence = "NewZipCadence";
            public const string UseContentPercentage = "UseContentPercentage";
            public const string UseLatinLanguage = "UseLatinLanguage";
            public const string UseHawaiianLanguage = "UseHawaiianLanguage";
            public const string UseSpanishLanguage = "UseSpanishLanguage";
            public const string StartPrivateMailbox = "StartPrivateMailbox";
            public const string StartRRHC = "StartRRHC";
            public const string NumberOfColumns = "NumberOfColumns";
            public const string UseSDApad = "UseSDApad";
            public const string UseFrenchLanguage = "UseFrenchLanguage";
            public const string UseExtendedOptions = "UseExtendedOptions";
        }

        public static class Move
        {
            public const string IPAddress = CASS.IPAddress;
            public const string InputFlds = CASS.InputFlds;
            public const string OutputFlds = CASS.OutputFlds;
            public const string RecordBlockCount = CASS.RecordBlockCount;
            public const string CertificationRelease90Days = "CertificationRelease90Days";
            public const string ConfirmationButton = "ConfirmationButton";
            public const string CustomerId = "CustomerId";
            public const string Password = "Password";
        }

        public static class Presort
        {
            public const string IPAddress = CASS.IPAddress;
            public const string InputFlds = CASS.InputFlds;
            public const string OutputFlds = CASS.OutputFlds;
            public const string RecordBlockCount = CASS.RecordBlockCount;
            public const string UseTemplate = "UseTemplate";
            public const string OutofOrderSortForAdPrep = "OutofOrderSortForAdPrep";
            public const string KeepSequenceNumber = "KeepSequenceNumber";
            public const string UseFullServicePresort = "UseFullServicePresort";
            public const string OutputBarCodeOverTag = "OutputBarCodeOverTag";
            public const string CustomerName = "CustomerName";
            public const string TotalRecordCount = "TotalRecordCount";
            public const string RecordsPerPallet = "RecordsPerPallet";
            public const string SortBlockCount = "SortBlockCount";
        }
    }
}
