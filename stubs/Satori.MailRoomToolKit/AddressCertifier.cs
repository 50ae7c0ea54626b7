// Stand-in for the Satori MailRoom Toolkit (US): the address certification that ZIPAssembly,
// CASSAssembly and MOVEAssembly share, against the small ZIP+4 file zip4.csv beside this
// assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Satori.MailRoomToolKit.US.Interfaces;

namespace Satori.MailRoomToolKit.US
{
    internal static class AddressCertifier
    {
        public const int NotInArea = 100;
        public const int StreetNotFound = 200;
        public const int NumberOutOfRange = 300;
        public const int NoStreetLine = 400;
        public const int Certified = 491;
        public const int Match = 500;

        private static readonly Lazy<List<StreetRange>> Ranges = new Lazy<List<StreetRange>>(() => ReadData("zip4.csv").Select(f => new StreetRange(f)).ToList());

        public static readonly Dictionary<string, string> Directionals = Abbreviations("N N S S E E W W NE NE NW NW SE SE SW SW NORTH N SOUTH S EAST E WEST W NORTHEAST NE NORTHWEST NW SOUTHEAST SE SOUTHWEST SW");
        public static readonly Dictionary<string, string> Suffixes = Abbreviations("ST ST STREET ST AVE AVE AV AVE AVENUE AVE RD RD ROAD RD DR DR DRIVE DR BLVD BLVD BOULEVARD BLVD LN LN LANE LN CT CT COURT CT PL PL PLACE PL CIR CIR CIRCLE CIR PKWY PKWY PARKWAY PKWY WAY WAY TER TER TERRACE TER");
        public static readonly Dictionary<string, string> Units = Abbreviations("# # APT APT APARTMENT APT STE STE SUITE STE UNIT UNIT RM RM ROOM RM FL FL FLOOR FL");

        /// <summary>
        /// The rows of a comma-separated data file beside this assembly, its header left out.
        /// </summary>
        public static List<string[]> ReadData(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(AddressCertifier).Assembly.Location), fileName);
            return File.ReadAllLines(path).Skip(1).Where(line => line.Trim() != string.Empty).Select(line => line.Split(',')).ToList();
        }

        /// <summary>
        /// A record's address: PrimaryAddress is its primary line, Name the other one.
        /// </summary>
        public static CertifiedAddress Certify(USAddressRecord record)
        {
            return Certify(Value(record, USFields.CASS.PrimaryAddress), Value(record, USFields.CASS.Name), Value(record, USFields.CASS.City),
                Value(record, USFields.CASS.State), Value(record, USFields.CASS.Zip), null, null, null, false);
        }

        /// <summary>
        /// Certifies the first of the two lines that holds a deliverable street, the primary line
        /// first, and returns the other unchanged. With keepLineParts the certified line holds only
        /// the parts it came with, and the directionals come back in their own values; else it
        /// is the whole standard line.
        /// </summary>
        public static CertifiedAddress Certify(string primaryLine, string otherLine, string city, string state, string zip,
            string preDirectional, string postDirectional, string unit, bool keepLineParts)
        {
            CertifiedAddress address = CertifyLine(true, primaryLine, otherLine, city, state, zip, preDirectional, postDirectional, unit, keepLineParts);
            if (!address.Certified)
            {
                CertifiedAddress other = CertifyLine(false, primaryLine, otherLine, city, state, zip, preDirectional, postDirectional, unit, keepLineParts);
                if (other.Certified || address.ErrorCode == NoStreetLine)
                    address = other;
            }
            return address;
        }

        private static CertifiedAddress CertifyLine(bool onPrimaryLine, string primaryLine, string otherLine, string city, string state, string zip,
            string preDirectional, string postDirectional, string unit, bool keepLineParts)
        {
            CertifiedAddress address = new CertifiedAddress();
            address.PrimaryLine = primaryLine;
            address.OtherLine = otherLine;
            address.City = city;
            address.State = state;
            address.Zip = zip;
            address.PreDirectional = Standard(Directionals, preDirectional);
            address.PostDirectional = Standard(Directionals, postDirectional);
            address.Unit = StandardUnit(unit);
            address.OnPrimaryLine = onPrimaryLine;

            StreetLine street = StreetLine.Parse(onPrimaryLine ? primaryLine : otherLine);
            if (street == null)
                return address.Fail(NoStreetLine, "No street line with a house number was given");
            string preDir = street.PreDirectional != string.Empty ? street.PreDirectional : address.PreDirectional;
            string postDir = street.PostDirectional != string.Empty ? street.PostDirectional : address.PostDirectional;
            Func<StreetRange, bool> sameStreet = range => range.Name == street.Name && Fits(street.Suffix, range.Suffix)
                && Fits(preDir, range.PreDirectional) && Fits(postDir, range.PostDirectional);

            string zip5 = new string(Text(zip).Where(char.IsDigit).Take(5).ToArray());
            List<StreetRange> inZip = Ranges.Value.Where(range => range.Zip == zip5).ToList();
            string cityText = Text(city), stateText = Text(state);
            List<StreetRange> inCity = Ranges.Value.Where(range => range.City == cityText && range.State == stateText).ToList();
            if (inZip.Count == 0 && inCity.Count == 0)
                return address.Fail(NotInArea, "Neither the ZIP nor the city and state were found");
            List<StreetRange> streets = inZip.Where(sameStreet).ToList();
            if (streets.Count == 0)
                streets = inCity.Where(sameStreet).ToList();
            if (streets.Count == 0)
                return address.Fail(StreetNotFound, "Street not found in the ZIP or in the city and state");
            StreetRange found = streets.FirstOrDefault(range => range.Low <= street.Number && street.Number <= range.High);
            if (found == null)
                return address.Fail(NumberOutOfRange, "House number out of range for the street");

            string[] parts = keepLineParts
                ? new[] { street.Number.ToString(), street.PreDirectional == string.Empty ? string.Empty : found.PreDirectional, found.Name,
                    street.Suffix == string.Empty ? string.Empty : found.Suffix, street.PostDirectional == string.Empty ? string.Empty : found.PostDirectional, street.Unit }
                : new[] { street.Number.ToString(), found.PreDirectional, found.Name, found.Suffix, found.PostDirectional, street.Unit };
            string line = string.Join(" ", parts.Where(part => part != string.Empty));
            if (onPrimaryLine)
                address.PrimaryLine = line;
            else
                address.OtherLine = line;
            if (street.PreDirectional == string.Empty)
                address.PreDirectional = found.PreDirectional;
            if (street.PostDirectional == string.Empty)
                address.PostDirectional = found.PostDirectional;
            address.City = found.City;
            address.State = found.State;
            address.Zip = found.Zip + "-" + found.Plus4;
            address.CarrierRoute = found.CarrierRoute;
            address.LOT = found.LOT;
            string deliveryPoint = (street.Number % 100).ToString("00");
            int digitSum = (found.Zip + found.Plus4 + deliveryPoint).Sum(digit => digit - '0');
            address.DPC = deliveryPoint + (10 - digitSum % 10) % 10;
            address.ErrorCode = Match;
            return address;
        }

        private static bool Fits(string given, string expected)
        {
            return given == string.Empty || given == expected;
        }

        public static string Text(string value)
        {
            return string.Join(" ", Words(value));
        }

        public static string[] Words(string value)
        {
            return (value ?? string.Empty).ToUpperInvariant().Replace(".", string.Empty).Replace(',', ' ').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The short postal form of a word, or the word itself where it has none.
        /// </summary>
        public static string Standard(Dictionary<string, string> abbreviations, string value)
        {
            string text = Text(value);
            string abbreviation;
            return abbreviations.TryGetValue(text, out abbreviation) ? abbreviation : text;
        }

        /// <summary>
        /// "Apartment 4" gives "APT 4", "#4" gives "# 4".
        /// </summary>
        public static string StandardUnit(string unit)
        {
            List<string> words = Words(unit).ToList();
            if (words.Count == 0)
                return string.Empty;
            if (words[0].Length > 1 && words[0][0] == '#')
                words.Insert(1, words[0].Substring(1));
            words[0] = Standard(Units, words[0].StartsWith("#") ? "#" : words[0]);
            return string.Join(" ", words);
        }

        private static string Value(USAddressRecord record, string field)
        {
            object value;
            record.Fields.TryGetValue(field, out value);
            return value as string;
        }

        private static Dictionary<string, string> Abbreviations(string pairs)
        {
            string[] words = pairs.Split(' ');
            Dictionary<string, string> abbreviations = new Dictionary<string, string>();
            for (int i = 0; i < words.Length; i += 2)
                abbreviations[words[i]] = words[i + 1];
            return abbreviations;
        }
    }

    /// <summary>
    /// A street line split into its parts, each in its short postal form.
    /// </summary>
    internal class StreetLine
    {
        public int Number;
        public string PreDirectional = string.Empty;
        public string Name = string.Empty;
        public string Suffix = string.Empty;
        public string PostDirectional = string.Empty;
        public string Unit = string.Empty;

        /// <summary>
        /// Null where the line does not start with a house number and a street name.
        /// </summary>
        public static StreetLine Parse(string line)
        {
            string[] words = AddressCertifier.Words(line);
            StreetLine street = new StreetLine();
            if (words.Length < 2 || !int.TryParse(words[0], out street.Number))
                return null;
            int unitAt = 2;
            while (unitAt < words.Length && !words[unitAt].StartsWith("#") && !AddressCertifier.Units.ContainsKey(words[unitAt]))
                unitAt++;
            street.Unit = AddressCertifier.StandardUnit(string.Join(" ", words.Skip(unitAt)));
            List<string> parts = words.Skip(1).Take(unitAt - 1).ToList();
            if (parts.Count > 1 && AddressCertifier.Directionals.TryGetValue(parts[0], out street.PreDirectional))
                parts.RemoveAt(0);
            else
                street.PreDirectional = string.Empty;
            street.PostDirectional = TakeLast(parts, AddressCertifier.Directionals);
            street.Suffix = TakeLast(parts, AddressCertifier.Suffixes);
            street.Name = string.Join(" ", parts);
            return street;
        }

        private static string TakeLast(List<string> parts, Dictionary<string, string> abbreviations)
        {
            string abbreviation;
            if (parts.Count < 2 || !abbreviations.TryGetValue(parts[parts.Count - 1], out abbreviation))
                return string.Empty;
            parts.RemoveAt(parts.Count - 1);
            return abbreviation;
        }
    }

    /// <summary>
    /// One row of zip4.csv: a range of house numbers on a street of one ZIP+4.
    /// </summary>
    internal class StreetRange
    {
        public readonly string Zip, Plus4, City, State, PreDirectional, Name, Suffix, PostDirectional, CarrierRoute, LOT;
        public readonly int Low, High;

        public StreetRange(string[] row)
        {
            Zip = row[0];
            Plus4 = row[1];
            City = row[2];
            State = row[3];
            PreDirectional = row[4];
            Name = row[5];
            Suffix = row[6];
            PostDirectional = row[7];
            Low = int.Parse(row[8]);
            High = int.Parse(row[9]);
            CarrierRoute = row[10];
            LOT = row[11];
        }
    }

    /// <summary>
    /// What one certification gives back; where it fails, the address as it came.
    /// </summary>
    internal class CertifiedAddress
    {
        public string PrimaryLine, OtherLine, City, State, Zip, PreDirectional, PostDirectional, Unit;
        public string CarrierRoute = string.Empty, LOT = string.Empty, DPC = string.Empty, ErrorText = string.Empty;
        public int ErrorCode;
        public bool OnPrimaryLine;

        public bool Certified
        {
            get { return ErrorCode >= AddressCertifier.Certified; }
        }

        public CertifiedAddress Fail(int errorCode, string errorText)
        {
            ErrorCode = errorCode;
            ErrorText = errorText;
            return this;
        }

        /// <summary>
        /// Writes the address into those of its fields that the record's list holds: the primary
        /// line into PrimaryAddress, the other into Name.
        /// </summary>
        public void WriteTo(USAddressRecord record)
        {
            Set(record, USFields.CASS.Name, OtherLine);
            Set(record, USFields.CASS.PrimaryAddress, PrimaryLine);
            Set(record, USFields.CASS.City, City);
            Set(record, USFields.CASS.State, State);
            Set(record, USFields.CASS.Zip, Zip);
            Set(record, USFields.CASS.CarrierRoute, CarrierRoute);
            Set(record, USFields.CASS.LOT, LOT);
            Set(record, USFields.CASS.DPC, DPC);
            Set(record, USFields.CASS.CassErrorCode, ErrorCode.ToString());
            Set(record, USFields.CASS.ErrorText, ErrorText);
        }

        private static void Set(USAddressRecord record, string field, string value)
        {
            if (record.Fields.ContainsKey(field))
                record.Fields[field] = value;
        }
    }
}
