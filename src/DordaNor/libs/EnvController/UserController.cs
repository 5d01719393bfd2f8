/*
 * Signs the user in, keeps the access token current, loads profile data and score, and changes or
 * resets the password. Sign-in state lives in AppSettings. SignInUser stores USERID, USERNAME,
 * USERPASSWORD and USERACCESSTOKEN, then calls GetUserSimpleProfile, which overwrites name, email,
 * phone, scores and image with server values. UpdateUserToken and ChangePassword later
 * authenticate with the stored USERNAME, so they rely on an earlier sign-in. Several failure paths
 * call XamExtensions.ClearUserInformationsForLogout to drop that stored state.
 */
using DordaNor.Models.Dto.UserDto;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DordaNor.Models.EnvUsers;
using DordaNor.libs.Extensions;
using HtmlAgilityPack;
using Xamarin.Essentials;

using Flurl;
using Newtonsoft.Json;
using static DordaNor.libs.Exceptions.ExceptionHelper;

namespace DordaNor.libs.EnvController
{
    public class UserController
    {
        /// <summary>
        /// Gets a fresh access token from the stored user name and password and replaces only
        /// USERACCESSTOKEN; USERID and the stored credentials stay as they are.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<bool>> UpdateUserToken()
        {
            var _signInDto = new Models.Dto.IdeaResponseDto<bool>();
            try
            {
                SigninDto loginDto = new SigninDto();

                loginDto.password = AppSettings.USERPASSWORD;
                loginDto.usernameOrEmailAddress = AppSettings.USERNAME;

                var _token = await EnvControllerBase.GetIdealEnvironmentAuthToken(loginDto, true);

                if (_token.success)
                {
                    AppSettings.USERACCESSTOKEN = _token.result.accessToken;
                    _signInDto.success = true;
                    _signInDto.result = true;
                }
                else
                {                   
                    _signInDto.error = _token.error;
                }
            }
            catch (Exception ex)
            {
                _signInDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }
            return _signInDto;
        }

        /// <summary>
        /// Authenticates with the given credentials and, on success, stores the session in
        /// AppSettings before loading the profile. The caller gets the profile reply back, not the
        /// token reply.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<UserSimpleProfileResultDto>> SignInUser(SigninDto SigninDto)
        {
            var _signInDto = new Models.Dto.IdeaResponseDto<UserSimpleProfileResultDto>();

            try
            {
                var _token = await EnvControllerBase.GetIdealEnvironmentAuthToken(SigninDto, true);

                if (_token.success)
                {
                    // The credentials are kept so UpdateUserToken can authenticate again later
                    // from AppSettings alone.
                    AppSettings.USERID = _token.result.userId;
                    AppSettings.USERNAME = SigninDto.usernameOrEmailAddress;
                    AppSettings.USERPASSWORD = SigninDto.password;
                    AppSettings.USERACCESSTOKEN = _token.result.accessToken;
                    AppSettings.USERPASSWORD = SigninDto.password;

                    _signInDto = await GetUserSimpleProfile(_token.result.userId);

                    // A token without a loadable profile is not treated as signed in, so the
                    // stored user information is cleared again.
                    if (!_signInDto.success)
                    {
                        XamExtensions.ClearUserInformationsForLogout();
                    }
                }
                else
                {
                    _signInDto.error = _token.error;
                }
            }
            catch (Exception ex)
            {
                // Any exception during sign-in also clears whatever was stored above, before the
                // error is recorded.
                XamExtensions.ClearUserInformationsForLogout();
                _signInDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }
            return _signInDto;
        }

        /// <summary>
        /// Loads the profile for userId, or for the stored USERID when none is given, and copies it
        /// into AppSettings.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<UserSimpleProfileResultDto>> GetUserSimpleProfile(long? userId=null)
        {
            var profileResult = new Models.Dto.IdeaResponseDto<UserSimpleProfileResultDto>();

            try
            {
                var _userId = userId == null ? AppSettings.USERID : userId.Value;

                profileResult = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<UserSimpleProfileResultDto>(
                    "mobile/USERGetUserSimpleProfile", _userId, false);
                
                if (profileResult.success)
                {
                    AppSettings.USEREMAILADDRESS = profileResult.result.EmailAddress;
                    // USERNAME becomes the server's user name. UpdateUserToken and ChangePassword
                    // then use that name even if the user signed in with an email address.
                    AppSettings.USERNAME = profileResult.result.UserName;
                    AppSettings.USERPHONENUMBER = profileResult.result.PhoneNumber;
                    AppSettings.FULLNAME = profileResult.result.FullName;
                    AppSettings.USERGAMIFICATIONSCORE = profileResult.result.GamificationScore;
                    AppSettings.USERPROFILEPOWERSCORE = profileResult.result.ProfilePowerScore;

                    // The image is stored as base64 only when bytes are present. A null or empty
                    // image leaves the previously stored value in place.
                    if (profileResult.result.ProfileImage != null && profileResult.result.ProfileImage.Length > 0)
		            {
			            AppSettings.USERPROFILEIMAGEBASE64STRING = Convert.ToBase64String(profileResult.result.ProfileImage);
                    }
                }
                else
                {
                    // A failed profile reply clears the stored user information, even when this
                    // method is called outside sign-in.
                    XamExtensions.ClearUserInformationsForLogout();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, with no error details set, and the response held at
                // that point is returned.
                Logger.AddLog(ex);
            }

            return profileResult;
        }

        /// <summary>
        /// Returns the score reply as received. On an exception it is logged, and the object
        /// created at the start is returned.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<MobileUserScore>> GetUserScore(long userId)
        {
            var scoreResult = new Models.Dto.IdeaResponseDto<MobileUserScore>();

            try
            {
                scoreResult = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<Models.Dto.UserDto.MobileUserScore>(
                   "mobile/USERGetUserScore", userId, false);
            }
            catch (Exception ex)
            {
                Logger.AddLog(ex);
            }
            return scoreResult;
        }

        /// <summary>
        /// Returns the image bytes, or a zero-length array when the call fails, throws or yields no
        /// bytes, so callers never receive null.
        /// </summary>
        public async static Task<byte[]> GetProfileImage(long? _userID=null)
        {
            byte[] imageByteArray = new byte[0];

            try
            {
                long userId = _userID != null ? _userID.Value : AppSettings.USERID;

                var resultModel = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<byte[]>(
                   "mobile/USERGetUserProfileImage", userId, false);

                if (resultModel.success)
                {
                    if (resultModel.result != null && resultModel.result.Length > 0)
                    {
                        imageByteArray = resultModel.result;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(ex);
            }

            return imageByteArray;
        }

        /// <summary>
        /// Changes the password on the server, then authenticates again with the new one. Success
        /// is reported only when that second step yields a token.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<bool>> ChangePassword(string oldPassword, string newPassword)
        {
            var resultDto = new Models.Dto.IdeaResponseDto<bool>();

            try
            {
                var resultModel = new Models.Dto.IdeaResponseDto<IdentityResult>();

                var resetPasswordInputModel = new ChangePasswordbyNameForMobileDto();
                resetPasswordInputModel.CurrentPassword = oldPassword;
                resetPasswordInputModel.NewPassword = newPassword;
                resetPasswordInputModel.UserName = AppSettings.USERNAME;

                resultModel = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<IdentityResult>(
                  "mobile/USERChangePasswordbyName", resetPasswordInputModel, false);

                if (resultModel.success)
                {
                    if (resultModel.result.Succeeded)
                    {
                        var tokenModel = await EnvControllerBase.GetIdealEnvironmentAuthToken(
                            new SigninDto { password = newPassword, usernameOrEmailAddress = AppSettings.USERNAME }, true);

                        // If no new token is obtained, the result stays unsuccessful and the
                        // stored password is not updated, even though the server already accepted
                        // the change.
                        if (tokenModel.success)
                        {
                            AppSettings.USERPASSWORD = newPassword;
                            AppSettings.USERACCESSTOKEN = tokenModel.result.accessToken;
                            resultDto.success = true;
                            resultDto.result = true;
                        }
                    }
                    else
                    {
                        resultDto.success = false;
                        // Each server error adds its description to details and its localized code
                        // text to message, joined by commas. For example, two errors give
                        // "first,second" in each field.
                        resultDto.error = new Models.Dto.TokenErrorDto
                        {
                            details = string.Join(",", resultModel.result.Errors.Select(a => a.Description).ToArray()),
                            message = string.Join(",", resultModel.result.Errors.Select(a => a.Code.GetPasswordLocalizedMessage()).ToArray())
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here clears the stored user information.
                XamExtensions.ClearUserInformationsForLogout();
                resultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return resultDto;
        }

        /// <summary>
        /// Asks the service to email a password reset token for EmailAddress within the configured
        /// tenant and returns the reply as received.
        /// </summary>
        public async static Task<Models.Dto.IdeaResponseDto<string>> ResetPassword(string EmailAddress)
        {
            var resultDto = new Models.Dto.IdeaResponseDto<string>();

            try
            {
                var resetPasswordInputModel = new SendPasswordResetTokenByEmailInputDto();
                resetPasswordInputModel.EmailAddress = EmailAddress;
                resetPasswordInputModel.TenancyName = AppSettings.TENANTNAME;

                resultDto = await EnvControllerBase.PostToIdeaServiceWithEncryptedData<string>(
                  "mobile/USERSendPasswordResetTokenByEmail", resetPasswordInputModel, false, 1, 2, true, "");
            }
            catch (Exception ex)
            {
                resultDto.error.details = ex.Message + Environment.NewLine + ex.StackTrace;
                Logger.AddLog(ex);
            }

            return resultDto;
        }

        /// <summary>
        /// Authenticates by posting the credentials as JSON directly to the token endpoint with the
        /// tenant id header. It stores nothing and only reports whether the reply's success flag
        /// was set.
        /// </summary>
        private async static Task<Models.Dto.IdeaResponseDto<bool>> SignInUserWithHttpClient(SigninDto loginMobileDto)
        {
            var signInDto = new Models.Dto.IdeaResponseDto<bool>();

            try
            {
                using (HttpClient oHttpClient = new HttpClient())
                {
                    // first user login to get token

                    string contentData = JsonConvert.SerializeObject(loginMobileDto);

                    var content = new StringContent(contentData, Encoding.UTF8, "application/json");

                    content.Headers.Add("Abp.TenantId", AppSettings.TENANTID.ToString());

                    var httpResponse = await oHttpClient.PostAsync(
                        AppSettings.TENANTAPIBASEURL + "api/TokenAuth/Authenticate", content);

                    // The body is parsed whatever the HTTP status code, so the outcome rests on
                    // the success flag inside the JSON.
                    if (httpResponse != null)
                    {
                        var _result = JsonConvert.DeserializeObject<Models.Dto.TokenDto>(await httpResponse.Content.ReadAsStringAsync());

                        if (_result.success)
                        {
                            signInDto = new Models.Dto.IdeaResponseDto<bool>
                            {
                                error = null,
                                result = true,
                                success = true
                            };
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure is reported with a fixed error code as the message.
                signInDto.success = false;
                signInDto.error.message = "[XAM.IU1010]";
            }

            return signInDto;
        }

    }
}
