namespace dordaNor.Services.Interfaces
{
    /// <summary>
    /// The portal's answer to SendForm.
    /// </summary>
    public class SendFormResponse
    {
        public bool HasErrors { get; set; }
    }
}
