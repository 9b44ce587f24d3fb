/*
 * Property bag for the reply: status, response code, share URL and file URL.
 */
namespace BL.Main
{
    public class LnkResponse
    {
        public string status { get; set; }
        public string responseCode { get; set; }
        public string ShareURL { get; set; }

        public string FileURL { get; set; }
    }
}
