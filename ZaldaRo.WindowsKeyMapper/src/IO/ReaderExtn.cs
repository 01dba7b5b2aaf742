using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZaldaRo.WindowsKeyMapper.IO
{
    /// <summary>Reads and writes the layout models as JSON (key names such as "K" stand for their Keys value).</summary>
    public static class ReaderExtn
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter() },
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static T ReadFromJsonFile<T>(string file)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(file), options);
        }

        public static string ToJson(this object model)
        {
            return JsonSerializer.Serialize(model, options);
        }
    }
}
