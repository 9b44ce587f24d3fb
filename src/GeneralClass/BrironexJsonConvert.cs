using Newtonsoft.Json;

namespace GeneralClass
{
    /// <summary>
    /// Reads the form models from the JSON of a DataTable (Newtonsoft.Json). A DBNull column comes
    /// out as null and is skipped, so the model member keeps its own default instead of failing
    /// on a number, date or switch.
    /// </summary>
    public static class BrironexJsonConvert
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        public static T DeserializeObject<T>(string Value)
        {
            return JsonConvert.DeserializeObject<T>(Value, Settings);
        }
    }
}
