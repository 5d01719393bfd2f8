/*
 * Error details whose code and message default to -1 and SERVICE_ERROR until overwritten.
 */
namespace DordaNor.Models.Dto
{
    public class TokenErrorDto
    {

        public string details { get; set; }

        public int error { get; set; } = -1;


        public string message { get; set; } = "SERVICE_ERROR";




    }
}
