// Stand-in for the learning platform's backend: its state, held in memory and seeded from seed.json.
using System;
using System.Collections.Generic;
using DordaNor.Models.Dto.AccountDto;
using Newtonsoft.Json;

namespace LmsServer
{
    /// <summary>Everything the server knows. Each area of the platform adds its own part in its own file.</summary>
    public partial class LmsState
    {
        public List<Tenant> Tenants { get; set; } = new List<Tenant>();
        public List<User> Users { get; set; } = new List<User>();

        /// <summary>Issued access tokens and whom they belong to.</summary>
        [JsonIgnore] public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();
    }

    /// <summary>A tenant: what the tenant check answers about it, and its file roots.</summary>
    public class Tenant : IsTenantAvailableOutput
    {
        [JsonIgnore] public int Id => TenantId.Value;
        public string TenancyName { get; set; }
        public string FileRootPath { get; set; }
        public string ScormRootPath { get; set; }
    }

    public class User
    {
        public long Id { get; set; }
        public int TenantId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public float GamificationScore { get; set; }
        public float ProfilePowerScore { get; set; }
        /// <summary>The photo, Base64.</summary>
        public string ProfileImage { get; set; }
        public DateTimeOffset CreationTime { get; set; }
        public DateTimeOffset LastLoginTime { get; set; }
        /// <summary>The last password reset token sent to the user's e-mail.</summary>
        public string PasswordResetCode { get; set; }
    }

    /// <summary>Who a token belongs to.</summary>
    public class Session
    {
        public User User { get; set; }
        public Tenant Tenant { get; set; }
    }
}
