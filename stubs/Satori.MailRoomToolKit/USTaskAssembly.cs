// Stand-in for the Satori MailRoom Toolkit (US): what its task assemblies share, the task
// properties and the task's start and end.
using System;
using System.Collections.Generic;
using Satori.MailRoomToolKit.US.Interfaces;

namespace Satori.MailRoomToolKit.US
{
    public abstract class USTaskAssembly
    {
        private readonly Dictionary<string, object> _Properties = new Dictionary<string, object>();
        private bool _TaskPrepared;

        public void SetProperty(string name, object value)
        {
            _Properties[name] = value;
        }

        protected object GetProperty(string name)
        {
            object value;
            _Properties.TryGetValue(name, out value);
            return value;
        }

        public virtual void PrepareTask()
        {
            _TaskPrepared = true;
        }

        public virtual void ValidateProperties()
        {
            if (!(GetProperty(USProperties.CASS.InputFlds) is USAddressFieldList) || !(GetProperty(USProperties.CASS.OutputFlds) is USAddressFieldList))
                throw new USException("The input and output field lists must be set.");
        }

        /// <summary>
        /// Ends the task; the results of its last call stay readable.
        /// </summary>
        public void EndTask()
        {
            _TaskPrepared = false;
        }

        protected void RequireTask()
        {
            if (!_TaskPrepared)
                throw new USException("PrepareTask must be called first.");
        }

        /// <summary>
        /// A record of the output field list holding the input record's values of the fields
        /// that both lists name.
        /// </summary>
        protected USAddressRecord NewOutputRecord(USAddressRecord input)
        {
            USAddressFieldList outputFields = (USAddressFieldList) GetProperty(USProperties.CASS.OutputFlds);
            USAddressRecord output = new USAddressRecord(outputFields);
            foreach (string field in outputFields)
            {
                object value;
                if (input.Fields.TryGetValue(field, out value))
                    output.Fields[field] = value;
            }
            return output;
        }

        /// <summary>
        /// Certifies every record of the block into an output record, after passing the
        /// certified address through then.
        /// </summary>
        private protected USAddressRecordBlock CertifyBlock(USAddressRecordBlock block, Func<CertifiedAddress, CertifiedAddress> then)
        {
            RequireTask();
            USAddressRecordBlock result = new USAddressRecordBlock();
            foreach (USAddressRecord record in block)
            {
                USAddressRecord output = NewOutputRecord(record);
                then(AddressCertifier.Certify(record)).WriteTo(output);
                result.Add(output);
            }
            return result;
        }
    }
}
