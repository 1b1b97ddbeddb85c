/*
 * Holds a return code, a message and a list of product keys, and the list starts out empty.
 */
using System;
using System.Collections.Generic;

namespace LicenseAgent
{
    public class GetPKSResult
    {
        public Int32 returnCode { get; set; }

        public String returnMsg { get; set; }

        public System.Collections.Generic.List<String> pks { get; set; } = new List<string>();
    }
}
