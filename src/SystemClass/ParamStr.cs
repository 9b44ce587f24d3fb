/*
 * Plain data holder with public fields and no behaviour: each field keeps its type's default
 * (null, zero or false) until a caller assigns it.
 */
namespace SystemClass
{
    /// <summary>One filter control of a report (blReports.ParamList), filled by blReports.AddParam.</summary>
    internal class ParamStr
    {
        public string ControlName;
        public string ControlType;
        public string DataType;
        public string RibbonTab;
        public string RibbonGroup;
        public int TabIndex;
        public int ValueSeq;
        public string Label;
        public int LabelWidth;
        public int ControlWidth;
        public bool Visible;
        public object DefaultValue;
        public int GroupSeqNo;
    }
}
