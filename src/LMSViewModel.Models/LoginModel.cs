namespace LMSViewModel.Models
{
    /// <summary>
    /// One registration's login to the LMS service: its registration number and the token its calls carry.
    /// </summary>
    public class LoginModel
    {
        public string RegSrNo { get; set; }
        public string Token { get; set; }
    }
}
