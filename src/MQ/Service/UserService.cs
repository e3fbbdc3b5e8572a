/*
 * Holds the current User and the auth token, and wraps account REST calls and the socket sign-in
 * in AsyncTask results. Successful login, Facebook login and registration pass the returned
 * X-AUTH-TOKEN header to saveAccessToken. That method caches the token, saves it in PlayerPrefs
 * and sets it as a global header, so later requests on the shared client carry it. LogIn() and
 * GetMe() work from the token stored in PlayerPrefs, and SignIn sends the current Token over the
 * socket. The coin and free-emoji calls modify the cached User in place, so User must already be
 * loaded.
 */
using System;

using UnityEngine;

using MQ.Data;

using MQ.Service;
using MQ.Networking.Rest.Resquests;
using MQ.Networking.Rest;
using MQ.Networking.Rest.Responses;

using DCCommons.Networking.Rest;
using DCCommons.Networking.WebSocket;

using MQ.Networking.WebSocket.Requests;
using MQ.Networking.WebSocket.Responses;
using DCCommons.Utils;

namespace MQ.Service
{
    public class UserService
    {
        public User User { get; private set; }

        public User Answer { get; private set; }

        /// <summary>
        /// Only a successful SignIn sets this to true, and nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool SocketSignedIn { get; private set; }

        private WebSocketClient client;
        private DCRestClient restClient;
        private SocialService socialService;
        private EmojisService emojisService;
        private SignUpRequest signUpRequest;
        private string token;
        private string fbToken;

       
        public UserService(WebSocketClient client, DCRestClient restClient, EmojisService emojisService)
        {
            this.client = client;
            this.restClient = restClient;
            this.emojisService = emojisService;
            SocketSignedIn = false;
            // This is added once, so every request from the shared REST client carries the JSON
            // content type.
            restClient.AddGlobalHeader("Content-Type", "application/json");
        }

        /// <summary>
        /// The token loads lazily. While the cached value is null or empty, each read goes back to
        /// PlayerPrefs "AccessToken", which gives an empty string when nothing is stored. The
        /// setter changes only the in-memory value. Use saveAccessToken to persist it and send it
        /// as a header.
        /// </summary>
        public string Token
        {
            get
            {
                if (string.IsNullOrEmpty(this.token))
                {
                    this.token = PlayerPrefs.GetString("AccessToken");
                    return this.token;
                }
                else
                {
                    return this.token;
                }
            }
            set
            {
                this.token = value;
            }
        }

        /// <summary>
        /// This is the payload that SignUp and FbLogIn post, so it must be set before calling
        /// either. Both read the same backing field.
        /// </summary>
        public SignUpRequest SignUpRequest
        {
            get
            {
                return this.signUpRequest;
            }
            set
            {
                this.signUpRequest = value;
            }
        }

        /// <summary>
        /// Replaces the cached user locally without any network call.
        /// </summary>
        public void UpdateUser(User user)
        {
            User = user;
        }

        /// <summary>
        /// Sends the username with the current Token over the socket. SocketSignedIn becomes true
        /// and the task succeeds only when a SignInResponse comes back; errors pass to the task
        /// unchanged.
        /// </summary>
        public AsyncTask SignIn(string username)
        {
            AsyncTask result = new AsyncTask();
            SignInRequest request = new SignInRequest(username, Token);

            client.SendRequest<SignInResponse>(request).

                OnSuccess(delegate(SignInResponse response)
                {
                    SocketSignedIn = true;
                    result.Success();
                }).

                OnFail(delegate(Exception error)
                {
                    Debug.Log("SIGN IN FAILD WHIT ERROR: " + error.Message);
                    result.Fail(error);
                });

            return result;
        }

        /// <summary>
        /// Null arguments are passed into UpdateUserRequest as they are. On success, the cached
        /// User is replaced by the server's copy. On failure, the REST error's message is rewrapped
        /// as a plain Exception.
        /// </summary>
        public AsyncTask UpdateUser(string username = null, string pushId = null, string firstName = null, string lastName = null, string avatar = null)
        {
            AsyncTask result = new AsyncTask();
            restClient.Put<User, MQRestError>("/client/accounts/me", new UpdateUserRequest(username, pushId, firstName, lastName, avatar)).

                    OnSuccess(delegate(DCRestResponse<User> response)
                    {
                        User = response.Body;

                        result.Success();
                    }).

                    OnFail(delegate(MQRestError exception)
                    {
                        Debug.Log("UPDATE USER FAILD WHIT ERROR: " + exception.ExceptionMessage);
                        result.Fail(new Exception(exception.Message));
                    }).Send();

            return result;

        }

        /// <summary>
        /// On success, User is set and the token saved before the task completes. A caller reacting
        /// to success therefore already has both the user and the auth header in place.
        /// </summary>
        public AsyncTask LogIn(string email, string password)
        {
            AsyncTask result = new AsyncTask();
            restClient.Post<User, MQRestError>("/client/auth/login", new LogInRequest(email, password)).

                    OnSuccess(delegate(DCRestResponse<User> response)
                    {
                        User = response.Body;

                        saveAccessToken(response.GetFirstHeaderValue("X-AUTH-TOKEN"));

                        result.Success();


                    }).

                    OnFail(delegate(MQRestError exception)
                    {
                        Debug.Log("SIGN IN FAILD WHIT ERROR: " + exception.ExceptionMessage);
                        result.Fail(new Exception(exception.Message));
                    }).Send();

            return result;
        }

        /// <summary>
        /// Posts the stored signUpRequest object, not a separate Facebook payload. Its handling of
        /// the user and token matches LogIn.
        /// </summary>
        public AsyncTask FbLogIn()
        {
            AsyncTask result = new AsyncTask();
            restClient.Post<User, MQRestError>("/client/auth/fblogin", signUpRequest).

                OnSuccess(delegate (DCRestResponse<User> response)
                {
                    User = response.Body;

                    saveAccessToken(response.GetFirstHeaderValue("X-AUTH-TOKEN"));

                    result.Success();


                }).

                OnFail(delegate (MQRestError exception)
                {
                    Debug.Log("SIGN IN FAILD WHIT ERROR: " + exception.ExceptionMessage);
                    result.Fail(new Exception(exception.Message));
                }).Send();

            return result;
        }

        /// <summary>
        /// Restores a session from the token in PlayerPrefs. It sets that token as the header,
        /// fetches the account, then loads emojis. The task succeeds only once both calls succeed.
        /// If the emoji fetch fails, the task fails even though User has already been replaced.
        /// </summary>
        public AsyncTask LogIn()
        {
            AsyncTask result = new AsyncTask();

            restClient.AddGlobalHeader("X-AUTH-TOKEN", PlayerPrefs.GetString("AccessToken"));
            // The request is sent only when Send() is called at the end of the chain, after both
            // handlers are attached.
            restClient.Get<User, MQRestError>("/client/accounts/me").

                    OnSuccess(delegate (DCRestResponse<User> response)
                    {
                        Debug.Log(response.Body.deviceId);
                        User = response.Body;

                        emojisService.GetEmojis().OnSuccess(delegate(System.Collections.Generic.List<UserEmoji> emojis)
                        {
                            result.Success();
                        }).OnFail(result.Fail);



                    }).

                    OnFail(delegate (MQRestError exception)
                    {
                        Debug.Log("SIGN IN FAILD WHIT ERROR: " + exception.ExceptionMessage);
                        result.Fail(new Exception(exception.Message));
                    }).Send();

            return result;
        }

        /// <summary>
        /// Registration uses the SignUpRequest payload. On success it stores the new user and token
        /// just as LogIn does.
        /// </summary>
        public AsyncTask SignUp()
        {
            AsyncTask result = new AsyncTask();
            restClient.Post<User, MQRestError>("/client/auth/register", SignUpRequest). 

                        OnSuccess(delegate(DCRestResponse<User> response)
                        {
                            User = response.Body;

                            saveAccessToken(response.GetFirstHeaderValue("X-AUTH-TOKEN"));

                            result.Success();

                        }).

                        OnFail(delegate(MQRestError exception)
                        {
                            Debug.Log("SIGN IN FAILD WHIT ERROR: " + exception.ExceptionMessage);
                            result.Fail(new Exception(exception.Message));
                        }).Send();

            return result;
        }

        /// <summary>
        /// The boolean response body is not read. The task therefore reports only whether the
        /// request succeeded, not the server's true or false answer.
        /// </summary>
        public AsyncTask CheckEmail(string email)
        {
            AsyncTask result = new AsyncTask();
            restClient.Get<bool, MQRestError>("/client/auth/check/email").AddQueryParam("email", email).

                OnSuccess(delegate (DCRestResponse<bool> response)
                {
                    result.Success();

                }).

                OnFail(delegate (MQRestError exception)
                {
                    Debug.Log("CHECK EMAIL FAILD WHIT ERROR: " + exception.ExceptionMessage);
                    result.Fail(new Exception(exception.Message));
                }).Send();

            return result;
        }

        /// <summary>
        /// Like CheckEmail, this reports only whether the request succeeded and ignores the
        /// returned boolean.
        /// </summary>
        public AsyncTask CheckUsername(string username)
        {
            AsyncTask result = new AsyncTask();
            restClient.Get<bool, MQRestError>("/client/auth/check/username").AddQueryParam("username", username).

                OnSuccess(delegate (DCRestResponse<bool> response)
                {
                    result.Success();

                }).

                OnFail(delegate (MQRestError exception)
                {
                    Debug.Log("CHECK USERNAME FAILD WHIT ERROR: " + exception.ExceptionMessage);
                    result.Fail(new Exception(exception.Message));
                }).Send();

            return result;
        }

        public AsyncTask AddCoin(int count)
        {
            AsyncTask result = new AsyncTask();
            // The amount goes in the "token" query parameter. The integer response replaces
            // User.token outright rather than being added to it, so the cached value follows the
            // server's total.
            restClient.Put<int, MQRestError>("/client/accounts/tokens/add", new UpdateCoinsRequest()).AddQueryParam("token", count).

                        OnSuccess(delegate(DCRestResponse<int> response)
                        {

                            User.token = response.Body;
                            result.Success();

                            // Reports the added amount to Swrve as "Tokens" currency given. This
                            // happens only on a successful response.
                            SwrveComponent.Instance.SDK.CurrencyGiven("Tokens", count);

                        }).

                        OnFail(delegate(MQRestError exception)
                        {
                            Debug.Log("ADD COIN FAILD WHIT ERROR: " + exception.ExceptionMessage);
                            result.Fail(new Exception(exception.Message));

                        }).Send();

            return result;
        }   

        public AsyncTask DeductCoin(int count, string purpose)
        {
            AsyncTask result = new AsyncTask();
            // Mirrors AddCoin. The server's returned total replaces User.token, and a null User
            // would throw inside the success handler.
            restClient.Put<int, MQRestError>("/client/accounts/tokens/deduct", new UpdateCoinsRequest()).AddQueryParam("token", count).

                        OnSuccess(delegate (DCRestResponse<int> response)
                        {
                            
                            User.token = response.Body;
                            result.Success();

                            // Logs the purchase in Swrve with purpose as the item, count as the
                            // cost in "Tokens" and a quantity of 1.
                            SwrveComponent.Instance.SDK.Purchase(purpose, "Tokens", count, 1);


                        }).

                        OnFail(delegate (MQRestError exception)
                        {
                            Debug.Log("ADD COIN FAILD WHIT ERROR: " + exception.ExceptionMessage);
                            result.Fail(new Exception(exception.Message));

                        }).Send();

            return result;
        }

        public AsyncTask DeductFreeEmojis()
        {
            AsyncTask result = new AsyncTask();
            // The integer response body is ignored.
            restClient.Put<int, MQRestError>("/client/accounts/emojis/free/deduct", new UpdateEmojisFreeCountRequest()).

                        OnSuccess(delegate (DCRestResponse<int> response)
                        {

                            // The cached count is decremented locally by one per success, so 3
                            // becomes 2.
                            User.emojisFreeCount--;
                            result.Success();

                        }).

                        OnFail(delegate (MQRestError exception)
                        {
                            Debug.Log("TEST EMOJI FREE DEDUCT FAILD WHIT ERROR: " + exception.ExceptionMessage);
                            result.Fail(new Exception(exception.Message));

                        }).Send();

            return result;
        }

            /// <summary>
            /// Reloads the account using the token stored in PlayerPrefs. It differs from LogIn()
            /// in not fetching emojis and not logging failures.
            /// </summary>
            public AsyncTask GetMe()
            {
            AsyncTask result = new AsyncTask();

            restClient.AddGlobalHeader("X-AUTH-TOKEN", PlayerPrefs.GetString("AccessToken"));
            restClient.Get<User, MQRestError>("/client/accounts/me").

                    OnSuccess(delegate (DCRestResponse<User> response)
                    {
                        User = response.Body;
                        result.Success();


                    }).

                    OnFail(delegate (MQRestError exception)
                    {
                        result.Fail(new Exception(exception.Message));
                    }).Send();

            return result;
        }

        /// <summary>
        /// The order matters for later calls. Caching makes Token return this value, PlayerPrefs
        /// keeps it across launches for LogIn() and GetMe(), and the global header authorises the
        /// following REST requests.
        /// </summary>
        private void saveAccessToken(string token)
        {
            this.Token = token;
            PlayerPrefs.SetString("AccessToken", token);
            restClient.AddGlobalHeader("X-AUTH-TOKEN", token);
        }
    }
}
