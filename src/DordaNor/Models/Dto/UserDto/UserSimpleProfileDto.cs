/*
 * Two types: a request carrying only a user id, and the profile result with names, contact,
 * status, login and creation times, roles, scores, image bytes and settings.
 */
using System;
using System.Collections.Generic;

namespace DordaNor.Models.Dto.UserDto
{
    public class UserSimpleProfileDto
    {
        public long UserId { get; set; }
    }

    public class UserSimpleProfileResultDto
    {
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string EmailAddress { get; set; }
        public bool IsActive { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// Non-nullable DateTimeOffset, so an unset value reads as DateTimeOffset.MinValue rather
        /// than null.
        /// </summary>
        public DateTimeOffset LastLoginTime { get; set; }
        public DateTimeOffset CreationTime { get; set; }
        public List<string> RoleNames { get; set; }


        public string PhoneNumber { get; set; }

        public bool IsTwoFactorEnabled { get; set; }


        /// <summary>
        /// Typed object, so any value can be held.
        /// </summary>
        public object UserSign { get; set; }
        public long Id { get; set; }
        public float GamificationScore { get; set; }
        public float ProfilePowerScore { get; set; }
        public byte[] ProfileImage { get; set; }
        public EnvSettings EnvSetting { get; set; }
    }
}
