/*
 * Token result: access token, its encrypted form, lifetime in seconds and the user id.
 */
using System;

namespace DordaNor.Models.Dto
{
    public class TokenResultDto
    {
        public String accessToken { get; set; }
        public String encryptedAccessToken { get; set; }
        public int expireInSeconds { get; set; }
        public long userId { get; set; }
    }
}
