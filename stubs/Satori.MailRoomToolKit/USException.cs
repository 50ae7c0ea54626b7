// Stand-in for the Satori MailRoom Toolkit (US): the exception its assemblies throw.
using System;

namespace Satori.MailRoomToolKit.US
{
    public class USException : Exception
    {
        public USException(string message) : base(message)
        {
        }
    }
}
