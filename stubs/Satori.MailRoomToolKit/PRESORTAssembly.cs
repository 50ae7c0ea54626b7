// Stand-in for the Satori MailRoom Toolkit (US): PRESORTAssembly orders the records sent to it
// by ZIP+4 for mailing.
using System;
using System.Collections.Generic;
using System.Linq;
using Satori.MailRoomToolKit.US.Interfaces;

namespace Satori.MailRoomToolKit.US
{
    public class PRESORTAssembly : USTaskAssembly
    {
        private readonly List<USAddressRecord> _Sent = new List<USAddressRecord>();
        private readonly Queue<USAddressRecord> _Sorted = new Queue<USAddressRecord>();

        public void Send(USAddressRecordBlock block)
        {
            RequireTask();
            _Sent.AddRange(block);
        }

        /// <summary>
        /// Orders every record sent by ZIP+4, keeping the sent order among equal ZIPs, and numbers
        /// them in that order.
        /// </summary>
        public void DoSort()
        {
            RequireTask();
            int order = 0;
            foreach (USAddressRecord record in _Sent.OrderBy(record => new string(Convert.ToString(record.Fields[USFields.Presort.Zip]).Where(char.IsDigit).ToArray()), StringComparer.Ordinal))
            {
                USAddressRecord output = NewOutputRecord(record);
                output.Fields[USFields.Presort.PresortAddressOrder] = (++order).ToString();
                _Sorted.Enqueue(output);
            }
            _Sent.Clear();
        }

        /// <summary>
        /// The next RecordBlockCount records in presort order.
        /// </summary>
        public USAddressRecordBlock Retrieve()
        {
            int blockCount = Convert.ToInt32(GetProperty(USProperties.Presort.RecordBlockCount));
            USAddressRecordBlock block = new USAddressRecordBlock();
            while (block.Count < blockCount && _Sorted.Count > 0)
                block.Add(_Sorted.Dequeue());
            return block;
        }
    }
}
