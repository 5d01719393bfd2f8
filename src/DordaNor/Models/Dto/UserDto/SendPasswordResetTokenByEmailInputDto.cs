/*
 * Reset request input: email address and tenancy name.
 */
namespace DordaNor.Models.Dto.UserDto
{
    public class SendPasswordResetTokenByEmailInputDto
    {
        public string EmailAddress { get; set; }
        public string TenancyName { get; set; }
    }
}
