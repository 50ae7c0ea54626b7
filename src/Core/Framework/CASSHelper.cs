using System;
using Welririx.Core.Business;

namespace Welririx.Core.Framework
{
    public static class CASSHelper
    {
        /// <summary>
        /// A DataRow or toolkit value as a string; null and DBNull give NullDefault.StringDefault.
        /// </summary>
        public static string GetStringValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return NullDefault.StringDefault;
            return value.ToString();
        }
    }
}
