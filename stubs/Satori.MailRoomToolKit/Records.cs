// Stand-in for the Satori MailRoom Toolkit (US): field lists, address records and the blocks
// of records that the batch assemblies take and give back.
using System.Collections.Generic;

namespace Satori.MailRoomToolKit.US.Interfaces
{
    public class USAddressFieldList : List<string>
    {
        public static USAddressFieldList operator +(USAddressFieldList list, string field)
        {
            list.Add(field);
            return list;
        }
    }

    /// <summary>
    /// Holds a value for each field of its list, empty until set.
    /// </summary>
    public class USAddressRecord
    {
        private readonly Dictionary<string, object> _Fields = new Dictionary<string, object>();

        public USAddressRecord(USAddressFieldList fieldList)
        {
            foreach (string field in fieldList)
                _Fields[field] = string.Empty;
        }

        public Dictionary<string, object> Fields
        {
            get { return _Fields; }
        }
    }

    public class USAddressRecordBlock : List<USAddressRecord>
    {
    }
}
