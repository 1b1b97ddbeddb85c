// Stand-in for the Swifter.Json library: the JSON formatter calls that CadNetCS makes, handed on to
// Newtonsoft.Json (public fields included, as the pattern classes hold fields).
using Newtonsoft.Json;

namespace Swifter.Json
{
    public static class JsonFormatter
    {
        public static string SerializeObject<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T DeserializeObject<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
