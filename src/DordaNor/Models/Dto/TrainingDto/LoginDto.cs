/*
 * Login credentials: username or email address, and password.
 */
using System;
namespace DordaNor.Models.Dto.TrainingDto
{
    public class LoginDto
    {
        public String usernameOrEmailAddress { get; set; }
        public String password { get; set; }
    }
}
