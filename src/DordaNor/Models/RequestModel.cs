namespace DordaNor.Models
{
    /// <summary>
    /// Body of an encrypted service call and of its reply: Data holds the encrypted JSON.
    /// </summary>
    public class RequestModel
    {
        public string Data { get; set; }
    }
}
