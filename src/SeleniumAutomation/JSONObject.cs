using System.Collections.Generic;

namespace SeleniumAutomation
{
    /// <summary>One document the portal automation reads back: its fields by name (DocNo, DocDate, EWBNo, EWBDate).</summary>
    public class JSONObject : Dictionary<string, object>
    {
    }
}
