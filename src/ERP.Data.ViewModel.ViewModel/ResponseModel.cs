namespace ERP.Data.ViewModel.ViewModel
{
    /// <summary>What a call to the scanner service gave: its status (en_status), the reply and a message.</summary>
    public class ResponseModel
    {
        public string Status { get; set; }
        public object Data { get; set; }
        public string Message { get; set; }
    }
}
