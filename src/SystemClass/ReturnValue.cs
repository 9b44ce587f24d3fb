namespace SystemClass
{
    /// <summary>Result of a server task (test, backup, database list): its data and a message.</summary>
    internal class ReturnValue
    {
        public object ResultData { get; set; }
        public string Message { get; set; } = "";
    }
}
