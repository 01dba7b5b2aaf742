using System.IO;
using Newtonsoft.Json;

namespace ZaldaRo.Data
{
    /// <summary>Reads and saves a document (settings, crawl plans) as a JSON file.</summary>
    public static class DocumentExtn
    {
        public static T Read<T>(string file)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }

        public static string Save(this object document, string file)
        {
            string text = JsonConvert.SerializeObject(document, Formatting.Indented);
            File.WriteAllText(file, text);
            return file;
        }
    }
}
