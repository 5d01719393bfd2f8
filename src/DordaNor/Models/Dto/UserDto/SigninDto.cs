/*
 * Sign-in credentials: username or email address, and password.
 */
using System;
namespace DordaNor.Models.Dto.UserDto
{
    public class SigninDto
    {
        public String usernameOrEmailAddress { get; set; }
        public String password { get; set; }
    }
}
