// Stand-in for the learning platform's backend: its state, held in memory and seeded from seed.json.
using System;
using System.Collections.Generic;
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

    public class Tenant
    {
        public int Id { get; set; }
        public string TenancyName { get; set; }
        public bool IsActive { get; set; } = true;
        public string LogoPath { get; set; }
        public string About { get; set; }
        public string Contact { get; set; }
        public bool HasLms { get; set; }
        public bool HasVirtualClasses { get; set; }
        public bool HasMes { get; set; }
        public bool HasSurvey { get; set; }
        public bool HasTask { get; set; }
        public bool HasGift { get; set; }
        public bool HasApplicationModule { get; set; }
        public bool HasRegisterForm { get; set; }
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
