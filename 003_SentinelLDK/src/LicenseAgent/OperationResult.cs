using System;

namespace LicenseAgent
{
    // Represents the result of executing an Operation class instance.
    //
    // When serialized into JSON, this class can be consumed by a client
    //applications.
    //
    public class OperationResult
    {
        public OperationResult()
        {

        }

        /// <summary>
        /// Never set within these files.
        /// </summary>
        public DateTime LocalTime { get; set; }

        public string Version { get; set; }

        public bool Success { get; set; }

        public string Error { get; set; }

        // contains the type of the Operation instance that was executed.
        public string Operation { get; set; }

        public Dictionary<string, object> Input { get; set; }

        public Dictionary<string, object> Output { get; set; }

        public int ErrorCode { get; set; }

        /// <summary>
        /// Marked to be left out when serialized; holds console text for local use only.
        /// </summary>
        [NonSerialized]
        public string ConsoleOutput;
    }
}
