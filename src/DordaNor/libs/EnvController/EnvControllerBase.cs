/*
 * Signs in to a tenant API and wraps GET and POST calls to its app services using Flurl. Sign-in
 * sends credentials as JSON encrypted with a shared pass phrase and decrypts the token that comes
 * back. The private token method caches that token in AppSettings.USERACCESSTOKEN, which every
 * service call reads through it and clears on failure. Each service method gets a token, sends it
 * as a bearer header, and on a 401 calls itself with forceToken true to fetch a fresh one. Other
 * HTTP failures are retried after 500 ms until tryCount reaches maxTryCount.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using DordaNor.Models;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.UserDto;
using Flurl;
using Flurl.Http;
using DordaNor.libs.Helper;
using Newtonsoft.Json;
using System.Net.Http;

namespace DordaNor.libs.EnvController
{
    public class EnvControllerBase
    {

        /// <summary>
        /// Returns the token wrapped in a TokenDto for a caller-supplied sign-in, but never writes
        /// a newly fetched token to AppSettings.USERACCESSTOKEN; only the private variant below
        /// fills that cache.
        /// </summary>
        public static async Task<TokenDto> GetIdealEnvironmentAuthToken(SigninDto signinDto, bool force = false)
        {
            TokenDto tResult = new TokenDto() { success = false };
            // A cached token short-circuits the call unless force is set; the returned result then
            // carries only accessToken.
            if (!string.IsNullOrEmpty(AppSettings.USERACCESSTOKEN) && !force)
            {
                tResult.result = new TokenResultDto() { accessToken = AppSettings.USERACCESSTOKEN };
                tResult.success = true;
                return tResult;
            }
            Dictionary<string, string> headerDict = new Dictionary<string, string>();
            // The tenant id header is sent with the sign-in request; the service calls below send
            // only the bearer token.
            headerDict.Add("Abp.TenantId", AppSettings.TENANTID.ToString());
            headerDict.Add("Content-Type", "application/json");

            try
            {
                var reqModel = new RequestModel
                {
                    Data = Cryptography.Encrypt(JsonConvert.SerializeObject(signinDto), AppConstants.PassPhrase)
                };

                var result = await AppSettings.TENANTAPIBASEURL
                    .AppendPathSegment("api/TokenAuth/AuthenticateWithEncData")
                   .WithHeaders(headerDict, true)
                   .PostJsonAsync(reqModel)
                   .ReceiveJson<IdeaResponseDto<RequestModel>>()
                   .ConfigureAwait(false);
                // When the server answers without success, tResult keeps success = false with no
                // error filled in and is returned as is at the end.
                if (result.success)
                {
                    tResult.success = true;
                    tResult.result = JsonConvert.DeserializeObject<TokenResultDto>(Cryptography.Decrypt(result.result.Data, AppConstants.PassPhrase));
                }
            }
            catch (FlurlHttpException httpex)
            {
                try
                {
                    // On an HTTP error, the response body is parsed as a TokenDto and replaces
                    // tResult, so the server's own error reaches the caller. A body that
                    // deserializes to null is turned into an exception so the inner catch can
                    // build an error instead.
                    tResult = JsonConvert.DeserializeObject<TokenDto>(await httpex.Call.Response.Content.ReadAsStringAsync());
                    if (tResult == null) { throw new Exception("HTTP_STATUS_500"); }
                }
                catch (Exception ex)
                {
                    // tResult is null here when the body deserialized to null, so a fresh object
                    // is needed before setting fields.
                    if (tResult == null) { tResult = new TokenDto(); }
                    tResult.success = false;
                    tResult.error = new TokenErrorDto()
                    {
                        error = -1,
                        message = "CONTROLLER_ERROR",
                        details = ex.Message + "[" + ex.StackTrace + "]"
                    };
                    return tResult;
                   
                }                
            }
            catch (Exception ex)
            {
                // Catches everything else, including failures while decrypting or deserializing a
                // successful response, and reports them as CONTROLLER_ERROR with the stack trace.
                tResult.success = false;
                tResult.error = new TokenErrorDto()
                {
                    error = -1,
                    message = "CONTROLLER_ERROR",
                    details = ex.Message + "[" + ex.StackTrace + "]"
                };
                return tResult;
            }
            return tResult;
        }



        /// <summary>
        /// Signs in with the stored AppSettings.USERNAME and USERPASSWORD and keeps the token in
        /// the shared static. Any failure is logged, clears the cache and is rethrown to the
        /// service method that asked.
        /// </summary>
        private async static Task<string> _GetIdealEnvironmentAuthToken(bool force = false)
        {
            if (!string.IsNullOrEmpty(AppSettings.USERACCESSTOKEN) && !force)
            {
                return AppSettings.USERACCESSTOKEN;
            }

            Dictionary<string, string> headerDict = new Dictionary<string, string>();
            headerDict.Add("Abp.TenantId", AppSettings.TENANTID.ToString());
            headerDict.Add("Content-Type", "application/json");
            try
            {
                var reqModel = new RequestModel
                {
                    Data = Cryptography.Encrypt(JsonConvert.SerializeObject(new { username = AppSettings.USERNAME, password = AppSettings.USERPASSWORD })
                    , AppConstants.PassPhrase)
                };

                var result = await AppSettings.TENANTAPIBASEURL
                    .AppendPathSegment("api/TokenAuth/AuthenticateWithEncData")
                   .WithHeaders(headerDict, true)
                   .PostJsonAsync(reqModel)
                   .ReceiveJson<IdeaResponseDto<RequestModel>>()
                   .ConfigureAwait(false);
                if (result.success)
                {
                    AppSettings.USERACCESSTOKEN = JsonConvert.DeserializeObject<TokenResultDto>(Cryptography.Decrypt(result.result.Data, AppConstants.PassPhrase)).accessToken;
                }
                else
                {
                    // Clearing the cache makes the next call sign in again instead of reusing a
                    // stale token.
                    AppSettings.USERACCESSTOKEN = String.Empty;
                    // This exception is caught just below, logged and rethrown like any other.
                    throw new Exception("Authentication failure");
                }

            }
            catch (Exception ex)
            {
                Logger.AddLog(ex);
                AppSettings.USERACCESSTOKEN = String.Empty;
                throw;
            }
            return AppSettings.USERACCESSTOKEN;
        }

        public async static Task<IdeaResponseDto<T>> GetFromIdeaService<T>(string serviceEndPoint, bool forceToken = false, int tryCount = 1, int maxTryCount = 2, Object queryParams = null)
        {
            // The token is fetched outside the try, so a sign-in failure propagates to the caller
            // rather than being logged and swallowed.
            string token = await _GetIdealEnvironmentAuthToken(forceToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(token))
            {
                throw new Exception("Can not get Token From Ideal Environment ");
            }

            IdeaResponseDto<T> result = new IdeaResponseDto<T>();
            try
            {
                // The URL is the tenant base, then AppConstants.APP_SERVICE_URL, "/", and the
                // endpoint. queryParams is passed straight to Flurl's SetQueryParams.
                result = await AppSettings.TENANTAPIBASEURL
                    .AppendPathSegment(AppConstants.APP_SERVICE_URL + "/" + serviceEndPoint)
                    .SetQueryParams(queryParams)
                    .WithOAuthBearerToken(token)
                    .GetJsonAsync<IdeaResponseDto<T>>()
                    .ConfigureAwait(false);
            }
            catch (FlurlHttpException ex)
            {
                // The first 401 retries once with forceToken true, which makes the token method
                // sign in again. A second 401 then falls into the retry count below. With the
                // defaults, two 401s followed by a third failure give three requests before the
                // rethrow.
                if (!forceToken && ex.Call?.HttpStatus == HttpStatusCode.Unauthorized)
                {
                    return await GetFromIdeaService<T>(serviceEndPoint, true, tryCount, maxTryCount, queryParams).ConfigureAwait(false);
                }
                else
                {
                    // Example with defaults tryCount 1 and maxTryCount 2: a 500 retries once with
                    // tryCount 2, and a second failure rethrows. ExceptionDispatchInfo keeps the
                    // original stack trace.
                    if (tryCount >= maxTryCount)
                    {
                        // Reads the error body as text before rethrowing, so it has been fetched while
                        // the response is still available, whether or not it is JSON.
                        await ex.GetResponseStringAsync();
                        ExceptionDispatchInfo.Capture(ex).Throw();
                    }
                    else
                    {
                        // Each retry also passes forceToken true, so a new token is fetched before
                        // the request is repeated.
                        await Task.Delay(500);
                        return await GetFromIdeaService<T>(serviceEndPoint, true, ++tryCount, maxTryCount, queryParams).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
               // Exceptions other than FlurlHttpException are only logged, and the empty result
               // created before the try is returned instead of throwing.
               Logger.AddLog(ex);
            }
            return result;
        }

        /// <summary>
        /// Same call with the query given as name/value pairs, e.g. ("input.UserId", 5) gives
        /// "?input.UserId=5".
        /// </summary>
        public static Task<IdeaResponseDto<T>> GetFromIdeaService<T>(string serviceEndPoint, bool forceToken, int tryCount, int maxTryCount, params KeyValuePair<string, long>[] queryParams)
        {
            // The cast to Object selects the overload above; without it, the array would bind to
            // this params overload again and recurse without end.
            return GetFromIdeaService<T>(serviceEndPoint, forceToken, tryCount, maxTryCount, (Object)queryParams);
        }

        /// <summary>
        /// Same flow as the GET call, but it posts data either as JSON or as form fields depending
        /// on postContentType.
        /// </summary>
        public async static Task<IdeaResponseDto<TResult>> PostToIdeaService<TData, TResult>(string serviceEndPoint, TData data, bool forceToken = false, int tryCount = 1, int maxTryCount = 2, EnvConsts.PostContentType postContentType = EnvConsts.PostContentType.application_json) where TResult : new()
        {
            string token = await _GetIdealEnvironmentAuthToken(forceToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(token))
            {
                throw new Exception("Can not get Token From Ideal Environment");
            }
            IdeaResponseDto<TResult> result = new IdeaResponseDto<TResult>();
            try
            {
                Dictionary<string, string> headerDict = new Dictionary<string, string>();
                // If postContentType matches neither branch, no request is sent and the empty
                // result is returned.
                if (postContentType == EnvConsts.PostContentType.application_json)
                {
                    headerDict.Add("Content-Type", "application/json");
                    result = await AppSettings.TENANTAPIBASEURL
                        .AppendPathSegment(AppConstants.APP_SERVICE_URL + "/" + serviceEndPoint)
                        .WithOAuthBearerToken(token)
                        .WithHeaders(headerDict, true)
                        .PostJsonAsync(data)
                        .ReceiveJson<IdeaResponseDto<TResult>>().ConfigureAwait(false);

                }
                else if (postContentType == EnvConsts.PostContentType.application_xwwwformurlencoded)
                {
                    // PostUrlEncodedAsync sends data's members as form name/value pairs, while the
                    // response is still read as JSON.
                    headerDict.Add("Content-Type", "application/x-www-form-urlencoded");
                    result = await AppSettings.TENANTAPIBASEURL
                        .AppendPathSegment(AppConstants.APP_SERVICE_URL + "/" + serviceEndPoint)
                        .WithOAuthBearerToken(token)
                        .WithHeaders(headerDict, true)
                        .PostUrlEncodedAsync(data)
                        .ReceiveJson<IdeaResponseDto<TResult>>().ConfigureAwait(false);

                }
            }
            catch (FlurlHttpException ex)
            {
                // Retries follow the same 401 and tryCount rules as GetFromIdeaService, with the
                // same arguments passed again.
                if (!forceToken && ex.Call?.HttpStatus == HttpStatusCode.Unauthorized)
                {
                    return await PostToIdeaService<TData, TResult>(serviceEndPoint, data, true, tryCount, maxTryCount, postContentType).ConfigureAwait(false);
                }
                else
                {
                    if (tryCount >= maxTryCount)
                    {
                        // Reads the error body before rethrowing, as in the GET call.
                        await ex.GetResponseStringAsync();
                        ExceptionDispatchInfo.Capture(ex).Throw();
                    }
                    else
                    {
                        await Task.Delay(500);
                        return await PostToIdeaService<TData, TResult>(serviceEndPoint, data, true, ++tryCount, maxTryCount, postContentType).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
               Logger.AddLog(ex);
            }
            return result;
        }




        /// <summary>
        /// Same as PostToIdeaService, except serviceFullUrl is used exactly as given instead of
        /// being joined to the tenant base and APP_SERVICE_URL, and TResult has no new()
        /// constraint.
        /// </summary>
        public async static Task<IdeaResponseDto<TResult>> PostToIdeaServiceWithFullUrl<TData, TResult>(string serviceFullUrl, TData data, bool forceToken = false, int tryCount = 1, int maxTryCount = 2, EnvConsts.PostContentType postContentType = EnvConsts.PostContentType.application_json)
        {
            string token = await _GetIdealEnvironmentAuthToken(forceToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(token))
            {
                throw new Exception("Can not get Token From Ideal Environment");
            }

            IdeaResponseDto<TResult> result = new IdeaResponseDto<TResult>();
            try
            {
                Dictionary<string, string> headerDict = new Dictionary<string, string>();
                if (postContentType == EnvConsts.PostContentType.application_json)
                {
                    headerDict.Add("Content-Type", "application/json");
                    result = await serviceFullUrl
                        .WithOAuthBearerToken(token)
                        .WithHeaders(headerDict, true)
                        .PostJsonAsync(data)
                        .ReceiveJson<IdeaResponseDto<TResult>>().ConfigureAwait(false);
                }
                else if (postContentType == EnvConsts.PostContentType.application_xwwwformurlencoded)
                {
                    headerDict.Add("Content-Type", "application/x-www-form-urlencoded");
                    result = await serviceFullUrl
                        .WithOAuthBearerToken(token)
                        .WithHeaders(headerDict, true)
                        .PostUrlEncodedAsync(data)
                        .ReceiveJson<IdeaResponseDto<TResult>>().ConfigureAwait(false);
                }
            }
            catch (FlurlHttpException ex)
            {
                if (!forceToken && ex.Call?.HttpStatus == HttpStatusCode.Unauthorized)
                {
                    return await PostToIdeaServiceWithFullUrl<TData, TResult>(serviceFullUrl, data, true, tryCount, maxTryCount, postContentType).ConfigureAwait(false);
                }
                else
                {
                    if (tryCount >= maxTryCount)
                    {
                        await ex.GetResponseStringAsync();
                        ExceptionDispatchInfo.Capture(ex).Throw();
                    }
                    else
                    {
                        await Task.Delay(500);
                        return await PostToIdeaServiceWithFullUrl<TData, TResult>(serviceFullUrl, data, true, ++tryCount, maxTryCount, postContentType).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddLog(ex);
            }
            return result;
        }

        /// <summary>
        /// Posts data encrypted with AppConstants.MobilePassPhrase, not the sign-in phrase, and
        /// decrypts the reply with the same phrase. Unlike the other calls, it never rethrows:
        /// failures end as an unsuccessful response or a log entry.
        /// </summary>
        public async static Task<IdeaResponseDto<TResult>> PostToIdeaServiceWithEncryptedData<TResult>(string serviceEndPoint, Object data, bool forceToken = false, int tryCount = 1, int maxTryCount = 2, bool withoutTokenAuth = false, string serviceBaseUrl = "")
        {
            string passPhrase = AppConstants.MobilePassPhrase;
            var reqModel = new RequestModel
            {
                Data = Cryptography.Encrypt(JsonConvert.SerializeObject(data), passPhrase)
            };

            IdeaResponseDto<RequestModel> result = new IdeaResponseDto<RequestModel>();
            Dictionary<string, string> headerDict = new Dictionary<string, string>();
            headerDict.Add("Content-Type", "application/json");
            try
            {
                    // A non-empty serviceBaseUrl replaces the tenant base URL. An empty one keeps
                    // AppSettings.TENANTAPIBASEURL.
                    string baseUrl = AppSettings.TENANTAPIBASEURL;
                    if (!string.IsNullOrEmpty(serviceBaseUrl))
                    {
                        baseUrl = serviceBaseUrl;
                    }
                var request = baseUrl
                    .AppendPathSegment(AppConstants.APP_SERVICE_URL + "/" + serviceEndPoint)
                    .WithHeaders(headerDict, true);

                // The token is fetched inside the try here, so a sign-in failure is caught below
                // rather than escaping. Being no FlurlHttpException, it goes on to the response
                // built at the end.
                if (withoutTokenAuth == false)
                {
                    string token = await _GetIdealEnvironmentAuthToken(forceToken).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(token))
                    {
                        throw new Exception("Can not get Token From Ideal Environment");
                    }
                    request = request.WithOAuthBearerToken(token);
                }
                result = await request.PostJsonAsync(reqModel)
                    .ReceiveJson<IdeaResponseDto<RequestModel>>().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                if (ex is FlurlHttpException)
                {
                    FlurlHttpException httpException = (FlurlHttpException)ex;
                    if (httpException.Call != null)
                    {
                        // A 401 is retried once with forceToken true, even when withoutTokenAuth
                        // skips the token.
                        if ((!forceToken) && (httpException.Call.HttpStatus == HttpStatusCode.Unauthorized))
                        {
                            return await PostToIdeaServiceWithEncryptedData<TResult>(serviceEndPoint, data, true,
                                    tryCount, maxTryCount, withoutTokenAuth, serviceBaseUrl).ConfigureAwait(false);
                        }
                        else if ((httpException.Call.HttpStatus == HttpStatusCode.InternalServerError) && (httpException.Call.Response != null))
                        {
                            // A 500 with a body is not retried. The body is parsed as a response
                            // with an int? result only to carry its error to the caller, and a
                            // body that deserializes to null becomes an empty response.
                            var errorResponse = JsonConvert.DeserializeObject<IdeaResponseDto<int?>>(await httpException.Call.Response.Content.ReadAsStringAsync()) ?? new IdeaResponseDto<int?>();
                            result.error = errorResponse.error;
                            errorResponse.success = false;
                            return new IdeaResponseDto<TResult>
                            {
                                error = errorResponse.error,
                                success = errorResponse.success,
                                result = default(TResult)
                            };
                        }
                        else
                        {
                            // Once tryCount reaches maxTryCount, the failure is logged and the
                            // method continues to the response built from the empty result at the
                            // end.
                            if (tryCount >= maxTryCount)
                            {
                                Logger.AddLog(ex);
                            }
                            else
                            {
                                await Task.Delay(500);
                                return await PostToIdeaServiceWithEncryptedData<TResult>(serviceEndPoint, data, true,
                                    ++tryCount, maxTryCount, withoutTokenAuth, serviceBaseUrl).ConfigureAwait(false);
                            }
                        }
                    }
                }
            }
            // The server's error and success flag are copied over. On success, result.result.Data
            // is decrypted with passPhrase and deserialized as TResult; otherwise result is
            // TResult's default.
            var response = new IdeaResponseDto<TResult> { error = result.error, success = result.success };
            response.result = (!result.success) ? default(TResult) : JsonConvert.DeserializeObject<TResult>(Cryptography.Decrypt(result.result.Data, passPhrase));
            return response;
        }

    }
}
