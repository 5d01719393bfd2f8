// Stand-in for the learning platform's backend: sign-in, tenants, profiles and passwords.
using System;
using System.Collections.Generic;
using System.Linq;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Helper;
using DordaNor.Models;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.AccountDto;
using DordaNor.Models.Dto.UserDto;
using DordaNor.Models.EnvUsers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LmsServer
{
    public partial class Lms
    {
        void MapAccount()
        {
            App.MapPost("/api/TokenAuth/AuthenticateWithEncData", async (HttpRequest request) =>
            {
                var credentials = JObject.Parse(await DataOf(request, AppConstants.PassPhrase));
                var name = (string)(credentials.GetValue("usernameOrEmailAddress", StringComparison.OrdinalIgnoreCase) ?? credentials.GetValue("username", StringComparison.OrdinalIgnoreCase));
                var password = (string)credentials.GetValue("password", StringComparison.OrdinalIgnoreCase);
                int.TryParse(request.Headers["Abp.TenantId"], out var tenantId);
                return Reply(() => Locked(() =>
                {
                    var tenant = State.Tenants.FirstOrDefault(t => t.Id == tenantId && t.State == EnvConsts.TenantAvailabilityState.Available) ?? throw new LmsError("Login failed!", "There is no tenant " + tenantId);
                    var user = State.Users.FirstOrDefault(u => u.TenantId == tenant.Id && (string.Equals(u.UserName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(u.EmailAddress, name, StringComparison.OrdinalIgnoreCase)));
                    if (user == null || user.Password != password)
                        throw new LmsError("Login failed!", "Invalid user name or password");
                    user.LastLoginTime = DateTimeOffset.Now;
                    // A random hex string kept in State.Sessions; the stated day of validity is
                    // never checked against it, so a session lasts as long as the server runs.
                    var token = Guid.NewGuid().ToString("N");
                    State.Sessions[token] = new Session { User = user, Tenant = tenant };
                    return new RequestModel
                    {
                        Data = Cryptography.Encrypt(JsonConvert.SerializeObject(new TokenResultDto { accessToken = token, encryptedAccessToken = token, expireInSeconds = 86400, userId = user.Id }), AppConstants.PassPhrase)
                    };
                }));
            });

            Encrypted<IsTenantAvailableInput>("mobile/TENANTIsTenantAvailable", (session, input) =>
            {
                return State.Tenants.FirstOrDefault(t => string.Equals(t.TenancyName, input.TenancyName, StringComparison.OrdinalIgnoreCase))
                    ?? new IsTenantAvailableOutput { State = EnvConsts.TenantAvailabilityState.NotFound };
            }, anonymous: true);

            Encrypted<long>("mobile/USERGetUserSimpleProfile", (session, userId) =>
            {
                var user = UserOf(session, userId);
                return new UserSimpleProfileResultDto
                {
                    Id = user.Id,
                    UserName = user.UserName,
                    Name = user.Name,
                    Surname = user.Surname,
                    FullName = user.Name + " " + user.Surname,
                    EmailAddress = user.EmailAddress,
                    PhoneNumber = user.PhoneNumber,
                    CreationTime = user.CreationTime,
                    LastLoginTime = user.LastLoginTime,
                    GamificationScore = user.GamificationScore,
                    ProfilePowerScore = user.ProfilePowerScore,
                    ProfileImage = string.IsNullOrEmpty(user.ProfileImage) ? null : Convert.FromBase64String(user.ProfileImage),
                    EnvSetting = SettingsOf(session.Tenant)
                };
            });

            Encrypted<string>("mobile/FILESTORAGEGetSettings", (session, ticks) => SettingsOf(session.Tenant));

            Encrypted<long>("mobile/USERGetUserScore", (session, userId) =>
            {
                var user = UserOf(session, userId);
                return new MobileUserScore { GamificationScore = user.GamificationScore, ProfilePowerScore = user.ProfilePowerScore };
            });

            Encrypted<long>("mobile/USERGetUserProfileImage", (session, userId) =>
            {
                var user = UserOf(session, userId);
                return string.IsNullOrEmpty(user.ProfileImage) ? null : Convert.FromBase64String(user.ProfileImage);
            });

            Encrypted<ChangePasswordbyNameForMobileDto>("mobile/USERChangePasswordbyName", (session, input) =>
            {
                var user = State.Users.FirstOrDefault(u => u.TenantId == session.Tenant.Id && string.Equals(u.UserName, input.UserName, StringComparison.OrdinalIgnoreCase));
                if (user == null || user.Id != session.User.Id)
                    throw new LmsError("You can only change your own password.");
                var errors = user.Password != input.CurrentPassword
                    ? new[] { new IdentityError { Code = "PasswordMismatch", Description = "Incorrect password." } }.ToList()
                    : PasswordErrors(input.NewPassword ?? "");
                if (errors.Count == 0)
                {
                    user.Password = input.NewPassword;
                    Console.WriteLine($"LmsServer: password of {user.UserName} changed");
                }
                return new IdentityResult { Succeeded = errors.Count == 0, Errors = errors };
            });

            Encrypted<SendPasswordResetTokenByEmailInputDto>("mobile/USERSendPasswordResetTokenByEmail", (session, input) =>
            {
                var tenant = State.Tenants.FirstOrDefault(t => string.Equals(t.TenancyName, input.TenancyName, StringComparison.OrdinalIgnoreCase));
                var user = State.Users.FirstOrDefault(u => tenant != null && u.TenantId == tenant.Id && string.Equals(u.EmailAddress, input.EmailAddress, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                    throw new LmsError("There is no user with this e-mail address.");
                // Nothing is mailed: the ten-character code is only written to the console.
                user.PasswordResetCode = Guid.NewGuid().ToString("N").Substring(0, 10);
                Console.WriteLine($"LmsServer: password reset token {user.PasswordResetCode} sent to {user.EmailAddress}");
                return user.EmailAddress;
            }, anonymous: true);
        }

        /// <summary>The user of the tenant with that id; a user may only ask for users of their own tenant.</summary>
        User UserOf(Session session, long userId) =>
            State.Users.FirstOrDefault(u => u.Id == userId && u.TenantId == session.Tenant.Id) ?? throw new LmsError("There is no user with id " + userId);

        static EnvSettings SettingsOf(Tenant tenant) => new EnvSettings { FileRootPath = tenant.FileRootPath, ScormRootPath = tenant.ScormRootPath };

        /// <summary>The identity rules of the platform: at least 6 characters, a digit, a lower and an upper case letter.</summary>
        static List<IdentityError> PasswordErrors(string password)
        {
            var errors = new List<IdentityError>();
            if (password.Length < 6)
                errors.Add(new IdentityError { Code = "PasswordTooShort", Description = "Passwords must be at least 6 characters." });
            // char.IsDigit, IsLower and IsUpper accept any Unicode digit or letter, unlike ASP.NET
            // Core Identity's password validator, which counts only the ASCII ranges named in
            // these messages.
            if (!password.Any(char.IsDigit))
                errors.Add(new IdentityError { Code = "PasswordRequiresDigit", Description = "Passwords must have at least one digit ('0'-'9')." });
            if (!password.Any(char.IsLower))
                errors.Add(new IdentityError { Code = "PasswordRequiresLower", Description = "Passwords must have at least one lowercase ('a'-'z')." });
            if (!password.Any(char.IsUpper))
                errors.Add(new IdentityError { Code = "PasswordRequiresUpper", Description = "Passwords must have at least one uppercase ('A'-'Z')." });
            return errors;
        }
    }
}
