namespace BL.Utilities
{
    /// <summary>
    /// A salesman as the order hub takes it in its upload of users.
    /// </summary>
    public class Salesmen
    {
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string UserType { get; set; }
        public int Locked { get; set; }
    }
}
