// Stand-in for the Satori MailRoom Toolkit (US): CASSAssembly certifies blocks of address
// records, through the certification that AddressCertifier holds.
using Satori.MailRoomToolKit.US.Interfaces;

namespace Satori.MailRoomToolKit.US
{
    public class CASSAssembly : USTaskAssembly
    {
        /// <summary>
        /// One output record for each record of the block, in order, with CassErrorCode as a
        /// numeric string.
        /// </summary>
        public USAddressRecordBlock Update(USAddressRecordBlock block)
        {
            return CertifyBlock(block, address => address);
        }
    }
}
