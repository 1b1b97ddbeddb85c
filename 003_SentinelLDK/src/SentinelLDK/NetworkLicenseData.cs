/*
 * Groups SimpleKeys pairs into attached and rehostable lists, each of which starts empty.
 */
using System.Collections.Generic;

namespace SentinelLDK
{
    public class NetworkLicenseData
    {
        public List<SimpleKeys> attachedKeys { get; set; } = new();
        public List<SimpleKeys> rehostableKeys { get; set; } = new();
    }
}
