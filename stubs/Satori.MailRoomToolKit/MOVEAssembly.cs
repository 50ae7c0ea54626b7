// Stand-in for the Satori MailRoom Toolkit (US) and its move server: MOVEAssembly certifies
// each record and gives a record that moved its new address, certified, from the small move
// list moves.csv beside this assembly. Nothing is sent anywhere, and any customer id and
// password that are both set pass.
using System;
using System.Collections.Generic;
using System.Linq;
using Satori.MailRoomToolKit.US.Interfaces;

namespace Satori.MailRoomToolKit.US
{
    public class MOVEAssembly : USTaskAssembly
    {
        private static readonly Lazy<List<string[]>> Moves = new Lazy<List<string[]>>(() => AddressCertifier.ReadData("moves.csv"));

        private readonly List<USAddressRecordBlock> _Sent = new List<USAddressRecordBlock>();
        private readonly Queue<USAddressRecordBlock> _Processed = new Queue<USAddressRecordBlock>();

        public override void PrepareTask()
        {
            if (string.IsNullOrEmpty(GetProperty(USProperties.Move.IPAddress) as string))
                throw new USException("The move server address must be set before PrepareTask.");
            base.PrepareTask();
        }

        public override void ValidateProperties()
        {
            base.ValidateProperties();
            if (string.IsNullOrEmpty(GetProperty(USProperties.Move.CustomerId) as string) || string.IsNullOrEmpty(GetProperty(USProperties.Move.Password) as string))
                throw new USException("The customer id and password must both be set.");
        }

        /// <summary>
        /// Queues a copy of the block's records until DoProcess.
        /// </summary>
        public void Send(USAddressRecordBlock block)
        {
            RequireTask();
            USAddressRecordBlock queued = new USAddressRecordBlock();
            queued.AddRange(block);
            _Sent.Add(queued);
        }

        public void DoProcess()
        {
            foreach (USAddressRecordBlock block in _Sent)
                _Processed.Enqueue(CertifyBlock(block, Move));
            _Sent.Clear();
        }

        /// <summary>
        /// The processed blocks, one a call, in the order they were sent.
        /// </summary>
        public USAddressRecordBlock Retrieve()
        {
            return _Processed.Dequeue();
        }

        private static CertifiedAddress Move(CertifiedAddress address)
        {
            if (!address.Certified)
                return address;
            string line = address.OnPrimaryLine ? address.PrimaryLine : address.OtherLine;
            string[] move = Moves.Value.FirstOrDefault(entry => entry[0] == line && entry[1] == address.Zip.Substring(0, 5));
            if (move == null)
                return address;
            return address.OnPrimaryLine
                ? AddressCertifier.Certify(move[2], address.OtherLine, move[3], move[4], move[5], null, null, null, false)
                : AddressCertifier.Certify(address.PrimaryLine, move[2], move[3], move[4], move[5], null, null, null, false);
        }
    }
}
