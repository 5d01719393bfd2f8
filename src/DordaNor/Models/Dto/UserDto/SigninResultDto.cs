/*
 * Signed-in user's id, email, user name, full, first and last names, and access token.
 */
namespace DordaNor.Models.Dto.UserDto
{
    public class SigninResultDto
    {
        public long UserID { get; set; }
        public string EmailAddress { get; set; }
        public string Username { get; set; }
        public string Fullname { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string AccessToken { get; set; }

    }
}
