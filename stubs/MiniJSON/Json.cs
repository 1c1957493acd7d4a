// Stand-in for MiniJSON's Json: Serialize hands the object on to System.Text.Json (enums written by name, as MiniJSON writes unknown values as strings).
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MiniJSON
{
    public static class Json
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter() },
            ReferenceHandler = ReferenceHandler.IgnoreCycles
        };

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, Options);
        }
    }
}
