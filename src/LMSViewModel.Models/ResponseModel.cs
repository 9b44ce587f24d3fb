namespace LMSViewModel.Models
{
    /// <summary>The reply of the LMS service to a call: its status (an en_status name), a message and the data it returns.</summary>
    public class ResponseModel
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
