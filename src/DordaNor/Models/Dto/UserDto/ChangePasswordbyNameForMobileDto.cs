/*
 * Password change input: user name, current password and new password.
 */
namespace DordaNor.Models.Dto.UserDto
{
    public class ChangePasswordbyNameForMobileDto
    {
        public string UserName { get; set; }

        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }
    }
}
