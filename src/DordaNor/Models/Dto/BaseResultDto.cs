/*
 * Result base whose new instances report no error and a non-null, empty message.
 */
namespace DordaNor.Models.Dto
{
    public class BaseResultDto
    {
        public BaseResultDto()
        {
            ErrorMessage = "";
            this.HasError = false;
        }

        public bool HasError { get; set; }


        public string ErrorMessage { get; set; }
    }
}
