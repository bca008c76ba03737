/*
 * Wraps the remote web API as static async methods that share one HttpClient, whose base address
 * and certificate check are set once by the static constructor. Most wrappers build a JSON body by
 * string concatenation, pass free-text fields through JsonText for escaping, and post it to a
 * relative controller path through GetResponseModel. They then either return the ResponseModel
 * envelope or convert its Data member into a typed model with Newtonsoft's JObject or JArray
 * ToObject. Two trade methods use GetTradeResponseModel so roster validation details can be
 * attached. UploadTeamLogo posts multipart form data, and WriteToAppErrorLog posts with no catch
 * at all.
 */
using Guillotine.Shared.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Guillotine.Shared.Models.ChatInputModel;

namespace Guillotine.Services
{
    /// <summary>
    /// Keeps no per-call state besides the shared client, so wrappers can be awaited concurrently;
    /// HttpClient supports concurrent PostAsync calls on a single instance.
    /// </summary>
    public static class GuillotineWebAPIService
    {
        /// <summary>
        /// Created once in the static constructor and used by every request in this class, so the
        /// base address and certificate rule apply to all calls; nothing here disposes or replaces
        /// it.
        /// </summary>
        static HttpClient client;

        /// <summary>
        /// Runs once, before the first use of the class. If App.apiUrl is null or not an absolute
        /// URI, the Uri constructor throws, and every later call into this class then fails with
        /// TypeInitializationException instead of a normal error.
        /// </summary>
        static GuillotineWebAPIService()
        {
            HttpClientHandler handler = new HttpClientHandler();

            // Replaces the default certificate check for every request sent through this handler,
            // so the decision below governs all API traffic.
            handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
            {
                // The issuer must equal the exact text CN=localhost and the request must target a
                // loopback address; the null-conditional on message keeps a missing request from
                // throwing before the loopback test.
                if (cert.Issuer.Equals("CN=localhost") && message?.RequestUri != null && message.RequestUri.IsLoopback)
                    return true;
                // Any other certificate is accepted only when the platform reported no chain, name
                // or availability errors, which matches the default behaviour.
                return errors == System.Net.Security.SslPolicyErrors.None;
            };

            client = new HttpClient(handler);
            // Relative endpoints such as Account/Login are resolved against this base by the usual
            // Uri rules: a base ending in a slash keeps its last path segment, while a base
            // without one has that segment replaced by Account.
            client.BaseAddress = new Uri(App.apiUrl);
        }

        /// <summary>
        /// Returns the escaped inner text of a JSON string, for splicing between quote characters
        /// that the caller writes itself. Convert.ToString turns null into an empty string and
        /// other values into their text, JsonConvert.ToString quotes and escapes that text, and the
        /// Substring drops the outer quote pair. Example: He said "hi" becomes "He said \"hi\"" and
        /// then He said \"hi\" after trimming. A value containing a newline comes out with the two
        /// characters \n, so the body stays on one JSON line.
        /// </summary>
        private static string JsonText(object value)
        {
            var quoted = JsonConvert.ToString(Convert.ToString(value));
            // The quoted form always has both delimiters, so its length is at least 2 and the
            // Substring cannot run out of range; for an empty or null value, "" trims to an empty
            // string.
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// Posts an error report to Account/WriteToAppErrorLog. Unlike GetResponseModel it has no
        /// try/catch, so a connection or TLS exception propagates to the awaiting caller. The reply
        /// body is read but nothing is returned, so the caller learns nothing about how the server
        /// handled the report.
        /// </summary>
        public static async Task WriteToAppErrorLog(AppErrorReport appErrorReport)
        {
            var endPoint = "Account/WriteToAppErrorLog";

            // All five fields go through JsonText, so quotes, backslashes and line breaks in
            // exception text or captured request bodies are escaped and the report remains valid
            // JSON. The nested payload field is therefore sent as a string, not as embedded JSON.
            var payload = @"{""screen"": """ + JsonText(appErrorReport.Screen) + "\"," +
                            "\"method\": \"" + JsonText(appErrorReport.Method) + "\"," +
                            "\"apiCall\": \"" + JsonText(appErrorReport.ApiCall) + "\"," +
                            "\"payload\": \"" + JsonText(appErrorReport.Payload) + "\"," +
                            "\"exceptionMessage\": \"" + JsonText(appErrorReport.ExceptionMessage) + "\"}";

            HttpContent c = new StringContent(payload, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(endPoint, c);
            var returnValue = await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Central POST helper behind most wrappers. It sends payload as a UTF-8 application/json
        /// body to the relative endPoint, reads the reply as text, and deserializes it into a
        /// ResponseModel whatever the HTTP status code is. Any exception from sending, reading or
        /// parsing is written to the console and the freshly constructed ResponseModel is returned
        /// instead, so no exception reaches the caller from this step.
        /// </summary>
        public static async Task<ResponseModel> GetResponseModel(string endPoint, string payload)
        {
            ResponseModel responseModel = new ResponseModel();

            try
            {
                // An empty payload still goes out as a body with the JSON content type; the
                // no-argument wrappers below send exactly this.
                HttpContent c = new StringContent(payload, Encoding.UTF8, "application/json");

                var response = await client.PostAsync(endPoint, c);
                var returnValue = await response.Content.ReadAsStringAsync();

                // The wrappers below cast Data to JObject or JArray. That cast holds when Data is
                // declared as object and the server sent an object or an array, because Newtonsoft
                // stores untyped JSON containers as those token types.
                responseModel = JsonConvert.DeserializeObject<ResponseModel>(returnValue);                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return responseModel;
        }

        /// <summary>
        /// Posts an empty body and converts the Data object into application settings. If Data is
        /// null, the ToObject call throws NullReferenceException, which is not caught here and
        /// reaches the caller.
        /// </summary>
        public static async Task<GuillotineApplicationSettingsViewModel> GetGuillotineApplicationSettingsViewModel()
        {
            var endPoint = "Account/GetGuillotineApplicationSettingsViewModel";

            var payload = string.Empty;
            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineApplicationSettingsViewModel>();
        }

        /// <summary>
        /// Same request flow as GetResponseModel, but deserializes into TradeResponseModel so trade
        /// calls can carry RosterValidationInfo. Any exception is swallowed without console output,
        /// and the TradeResponseModel constructed at the start is returned.
        /// </summary>
        public static async Task<TradeResponseModel> GetTradeResponseModel(string endPoint, string payload)
        {
            TradeResponseModel responseModel = new TradeResponseModel();

            try
            {
                HttpContent c = new StringContent(payload, Encoding.UTF8, "application/json");

                var response = await client.PostAsync(endPoint, c);
                var returnValue = await response.Content.ReadAsStringAsync();

                responseModel = JsonConvert.DeserializeObject<TradeResponseModel>(returnValue);
            }
            catch (Exception)
            {

            }

            return responseModel;
        }

        /// <summary>
        /// Looks up session variables for a session ID. The ID is spliced in without JsonText, so
        /// it is expected to contain no quote or backslash characters; Data is read as a JSON
        /// object into SessVars.
        /// </summary>
        public static async Task<SessVars> GetSessVars(string sessionID)
        {
            var endPoint = "Account/GetSessVars";
            var payload = "{\"sessionID\": \"" + sessionID + "\"}";
            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<SessVars>();
        }

        /// <summary>
        /// Sends the same body to the same endpoint as the string overload, taking the ID from
        /// AppSettings.SessionID, so both overloads give the same result for the same session.
        /// </summary>
        public static async Task<SessVars> GetSessVars(AppSettings appSettings)
        {
            var endPoint = "Account/GetSessVars";
            var payload = "{\"sessionID\": \"" + appSettings.SessionID + "\"}";
            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<SessVars>();
        }

        public static async Task<UserRegistrationEvent> GetUserRegistrationEvent(int SiteUserID)
        {
            var endPoint = "Account/GetUserRegistrationEvent";

            // SiteUserID is written as a bare JSON number, not quoted. For example, 42 gives
            // {"SiteUserId": 42 }, whereas most wrappers here quote their numeric IDs.
            var payload = "{\"SiteUserId\": " + SiteUserID.ToString() + " }";
            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<UserRegistrationEvent>();
        }

        /// <summary>
        /// Returns the league chosen for display at launch, read from the Data object; the session
        /// ID is inserted raw.
        /// </summary>
        public static async Task<LaunchLeague> GetUsersLeagueToViewOnLaunch(string sessionID)
        {
            var endPoint = "Account/GetUsersLeagueToViewOnLaunch";
            var payload = "{\"sessionID\": \"" + sessionID + "\"}";
            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LaunchLeague>();
        }

        public static async Task<List<ActionNotification>> GetLeagueActionNotificationsForUser(ActionNotificationsInputModel inputModel)
        {
            var endPoint = "Account/GetLeagueActionNotificationsForUser";

            // LTUID is converted with ToString and quoted. The reply's Data is a JSON array, so it
            // is cast to JArray and materialized as a List rather than a lazy sequence.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID.ToString() + "\"}";
            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<List<ActionNotification>>();
        }

        public static async Task<ResponseModel> SetUsersLastViewedLeague(SessVarsInputModel inputModel)
        {
            var endPoint = "Account/SetUsersLastViewedLeague";

            // Key names here start with capitals (SessionID, LeagueID), unlike the camel-case keys
            // elsewhere. The envelope is returned untouched, so callers check Status or ResultCode
            // themselves.
            var payload = "{\"SessionID\": \"" + inputModel.SessionID + "\",\"LeagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";
            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> SetLastReadActivityFeedEventID(SessVarsInputModel inputModel)
        {
            var endPoint = "Account/SetLastReadActivityFeedEventID";

            // Of the SessVarsInputModel members, only SessionID and ActivityFeedEventID are sent;
            // the event ID is quoted as text.
            var payload = "{\"SessionID\": \"" + inputModel.SessionID + "\",\"ActivityFeedEventID\": \"" + inputModel.ActivityFeedEventID.ToString() + "\"}";
            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> Login(LoginCredentialsInputModel inputModel)
        {
            var endPoint = "Account/Login";

            // Email and password are escaped through JsonText, while the session ID is inserted
            // raw. The envelope carries the login outcome for the caller to inspect.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"email\": \"" + JsonText(inputModel.Email) + "\",\"password\": \"" + JsonText(inputModel.Password) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> Logout(LogoutInputModel inputModel)
        {
            var endPoint = "Account/Logout";

            // Sends only the session ID; whether logout succeeded is read by the caller from the
            // returned envelope.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> ForgotPassword(LoginCredentialsInputModel inputModel)
        {
            var endPoint = "Account/ForgotPassword";

            // Sends the session ID and the escaped email only; no password field is included in
            // this body.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"email\": \"" + JsonText(inputModel.Email) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        /// <summary>
        /// Fetches registration form data with an empty body and converts the Data object; a null
        /// Data throws NullReferenceException here.
        /// </summary>
        public static async Task<RegistrationViewModel> GetRegistrationViewModel()
        {
            var endPoint = "Account/GetRegistrationViewModel";

            var payload = string.Empty;
            var responseModel = await GetResponseModel(endPoint, payload);


            return ((JObject)responseModel.Data).ToObject<RegistrationViewModel>();
        }

        public static async Task<ResponseModel> RegisterNewUser(RegisterUserInputModel inputModel)
        {
            var endPoint = "Account/RegisterUser";

            // Builds thirteen keys. All twelve fields after sessionID pass through JsonText, and
            // the ZipCode property is sent under the lowercase key zipcode, so renaming keys must
            // match what the server binds.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"email\": \"" + JsonText(inputModel.Email) + "\",\"firstName\": \"" + JsonText(inputModel.FirstName) + "\",\"lastName\": \"" + JsonText(inputModel.LastName) + "\",\"address1\": \"" + JsonText(inputModel.Address1) + "\",\"address2\": \"" + JsonText(inputModel.Address2) + "\",\"city\": \"" + JsonText(inputModel.City) + "\",\"stateCode\": \"" + JsonText(inputModel.StateCode) + "\",\"zipcode\": \"" + JsonText(inputModel.ZipCode) + "\",\"phoneNumber\": \"" + JsonText(inputModel.PhoneNumber) + "\",\"username\": \"" + JsonText(inputModel.Username) + "\",\"countryCode\": \"" + JsonText(inputModel.CountryCode) + "\",\"password\": \"" + JsonText(inputModel.Password) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<AddFundsViewModel> GetAddFundsViewModel(AddFundsInputModel inputModel)
        {
            var endPoint = "Account/GetAddFundsViewModel";

            // Longitude and latitude are appended unquoted, so the text produced by their ToString
            // must be a valid JSON number. The payload closes with } straight after latitude.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"longitude\": " + inputModel.Longitude.ToString() + ",\"latitude\": " + inputModel.Latitude.ToString() + "}";

            var responseModel = await GetResponseModel(endPoint, payload);
            // If Data is null, this conversion throws before the copy lines run, so the envelope
            // fields are only copied onto a real view model.
            var addFundsVM = ((JObject)responseModel.Data).ToObject<AddFundsViewModel>();
            // Message, Status and ResultCode are copied from the envelope so a page can show the
            // server's outcome even though only the view model is returned.
            addFundsVM.Message = responseModel.Message;
            addFundsVM.Status = responseModel.Status;
            addFundsVM.ResultCode = responseModel.ResultCode;

            return addFundsVM;
        }

        /// <summary>
        /// Returns the raw envelope; the caller converts Data into whatever payment-method model it
        /// needs.
        /// </summary>
        public static async Task<ResponseModel> GetPaymentMethodsVM(PaymentMethodsInputModel inputModel)
        {
            var endPoint = "Account/GetPaymentMethodsVM";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> DeleteSavedPaymentMethod(PaymentMethodsInputModel inputModel)
        {
            var endPoint = "Account/DeleteSavedPaymentMethod";

            // Sends only the session ID and returns the envelope for the caller to inspect.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> AddPaymentMethod(PaymentMethodsInputModel inputModel)
        {
            var endPoint = "Account/AddPaymentMethod";

            // All twelve card and billing fields pass through JsonText. Expiry month and year
            // therefore arrive as JSON strings, even when the model holds them as numbers.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"," +
                            "\"newPaymentMethodFirstName\": \"" + JsonText(inputModel.NewPaymentMethodFirstName) + "\"," +
                            "\"newPaymentMethodLastName\": \"" + JsonText(inputModel.NewPaymentMethodLastName) + "\"," +
                            "\"newPaymentMethodBillingAddress1\": \"" + JsonText(inputModel.NewPaymentMethodBillingAddress1) + "\"," +
                            "\"newPaymentMethodBillingAddress2\": \"" + JsonText(inputModel.NewPaymentMethodBillingAddress2) + "\"," +
                            "\"newPaymentMethodBillingCity\": \"" + JsonText(inputModel.NewPaymentMethodBillingCity) + "\"," +
                            "\"newPaymentMethodBillingState\": \"" + JsonText(inputModel.NewPaymentMethodBillingState) + "\"," +
                            "\"newPaymentMethodBillingZip\": \"" + JsonText(inputModel.NewPaymentMethodBillingZip) + "\"," +
                            "\"newPaymentMethodBillingCountry\": \"" + JsonText(inputModel.NewPaymentMethodBillingCountry) + "\"," +
                            "\"newPaymentMethodCardNumber\": \"" + JsonText(inputModel.NewPaymentMethodCardNumber) + "\"," +
                            "\"newPaymentMethodCardType\": \"" + JsonText(inputModel.NewPaymentMethodCardType) + "\"," +
                            "\"newPaymentMethodCardExpiryMonth\": \"" + JsonText(inputModel.NewPaymentMethodCardExpiryMonth) + "\"," +
                            "\"newPaymentMethodCardExpiryYear\": \"" + JsonText(inputModel.NewPaymentMethodCardExpiryYear) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        /// <summary>
        /// Reuses AddFundsInputModel but sends only its session ID; the balance comes back inside
        /// the returned envelope.
        /// </summary>
        public static async Task<ResponseModel> GetUserAccountBalance(AddFundsInputModel inputModel)
        {
            var endPoint = "Account/GetUserAccountBalance";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> AddFunds(AddFundsInputModel inputModel)
        {
            var endPoint = "Account/AddFunds";

            // The deposit amount goes through JsonText and is sent as a string. Card and billing
            // fields are escaped the same way, and the coordinates close the object as bare
            // numbers, as in GetAddFundsViewModel.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"," +
                            "\"depositAmount\": \"" + JsonText(inputModel.DepositAmount) + "\"," +
                            "\"ccNameOnCard\": \"" + JsonText(inputModel.CCNameOnCard) + "\"," +
                            "\"ccType\": \"" + JsonText(inputModel.CCType) + "\"," +
                            "\"ccNumber\": \"" + JsonText(inputModel.CCNumber) + "\"," +
                            "\"ccCVV\": \"" + JsonText(inputModel.CCCVV) + "\"," +
                            "\"ccExpiryMonth\": \"" + JsonText(inputModel.CCExpiryMonth) + "\"," +
                            "\"ccExpiryYear\": \"" + JsonText(inputModel.CCExpiryYear) + "\"," +
                            "\"billingAddress\": \"" + JsonText(inputModel.BillingAddress) + "\"," +
                            "\"billingCity\": \"" + JsonText(inputModel.BillingCity) + "\"," +
                            "\"billingStateProv\": \"" + JsonText(inputModel.BillingStateProv) + "\"," +
                            "\"billingZIP\": \"" + JsonText(inputModel.BillingZIP) + "\"," +
                            "\"billingCountry\": \"" + JsonText(inputModel.BillingCountry) + "\"," +
                            "\"longitude\": " + inputModel.Longitude.ToString() + "," +
                            "\"latitude\": " + inputModel.Latitude.ToString() + "}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        /// <summary>
        /// Uses LogoutInputModel only as a carrier for the session ID and converts the Data object
        /// into the account view model.
        /// </summary>
        public static async Task<MyAccountVM> GetMyAccountVM(LogoutInputModel inputModel)
        {
            var endPoint = "Account/GetMyAccountVM";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<MyAccountVM>();
        }

        public static async Task<ResponseModel> UpdateMyAccount(RegisterUserInputModel inputModel)
        {
            var endPoint = "Account/UpdateMyAccount";
            
            // Builds the same thirteen-key body as RegisterNewUser and differs only in its
            // endpoint, so a field change in one body usually needs the same change in the other.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"email\": \"" + JsonText(inputModel.Email) + "\",\"firstName\": \"" + JsonText(inputModel.FirstName) + "\",\"lastName\": \"" + JsonText(inputModel.LastName) + "\",\"address1\": \"" + JsonText(inputModel.Address1) + "\",\"address2\": \"" + JsonText(inputModel.Address2) + "\",\"city\": \"" + JsonText(inputModel.City) + "\",\"stateCode\": \"" + JsonText(inputModel.StateCode) + "\",\"zipcode\": \"" + JsonText(inputModel.ZipCode) + "\",\"phoneNumber\": \"" + JsonText(inputModel.PhoneNumber) + "\",\"username\": \"" + JsonText(inputModel.Username) + "\",\"countryCode\": \"" + JsonText(inputModel.CountryCode) + "\",\"password\": \"" + JsonText(inputModel.Password) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ValmetecRanksVM> GetValmetecRanks(ValmetecRanksInputModel inputModel)
        {
            var endPoint = "Account/GetValmetecRanks";

            // League type and week are bare JSON numbers, while position is quoted and inserted
            // without escaping.
            var payload = "{\"leagueTypeID\": " + inputModel.LeagueTypeID.ToString() + ",\"weekNum\": " + inputModel.WeekNum.ToString() + ",\"position\": \"" + inputModel.Position + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<ValmetecRanksVM>();
        }

        /// <summary>
        /// Posts an empty body and reads Data as a JSON array of publish-status entries.
        /// </summary>
        public static async Task<List<ValmetecRanksPublishVM>> GetValmetecRanksPublishStatus()
        {
            var endPoint = "Account/GetValmetecRanks";

            var payload = "";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<List<ValmetecRanksPublishVM>>();
        }

        public static async Task<IEnumerable<GuillotineMobile_ContestLobbyLeague>> GetLeagues(MyTeamsInputModel inputModel)
        {
            var endPoint = "Team/GetLeagues";

            // Sends the session ID with both device tokens unescaped; Data is a JSON array mapped
            // onto contest lobby leagues.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"deviceToken\": \"" + inputModel.DeviceToken + "\",\"androidDeviceToken\": \"" + inputModel.AndroidDeviceToken + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<GuillotineMobile_ContestLobbyLeague>>();
        }
        
        public static async Task<TSEVOUserVerification> UserVerification(UserVerificationInputModel inputModel)
        {
            var endPoint = "Account/UserVerification";

            // Numeric IDs and coordinates are all quoted as strings here, unlike
            // GetAddFundsViewModel, where coordinates are bare numbers.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"siteUserID\": \"" + inputModel.SiteUserID.ToString() + "\",\"locationLatitude\": \"" + inputModel.LocationLatitude.ToString() + "\",\"locationLongitude\": \"" + inputModel.LocationLongitude.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<TSEVOUserVerification>();
        }

        public static async Task<ResponseModel> UpdateUserDetails(UpdateSiteUserDetailsInputModel inputModel)
        {
            var endPoint = "Account/UpdateUserDetails";

            // Twelve keys. Name, address, date of birth and phone pass through JsonText, so the
            // date of birth travels as whatever text the model's value converts to.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"siteUserID\": \"" + inputModel.SiteUserID.ToString() + "\",\"firstName\": \"" + JsonText(inputModel.FirstName) + "\",\"lastName\": \"" + JsonText(inputModel.LastName) + "\",\"city\": \"" + JsonText(inputModel.City) + "\",\"state\": \"" + JsonText(inputModel.State) + "\",\"country\": \"" + JsonText(inputModel.Country) + "\",\"addressLine1\": \"" + JsonText(inputModel.AddressLine1) + "\",\"addressLine2\": \"" + JsonText(inputModel.AddressLine2) + "\",\"zip\": \"" + JsonText(inputModel.Zip) + "\",\"dob\": \"" + JsonText(inputModel.Dob) + "\",\"phoneNumber\": \"" + JsonText(inputModel.PhoneNumber) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> GetJoinLeagueRequestVM(JoinLeagueRequestInputModel inputModel)
        {
            var endPoint = "DraftLobby/GetJoinLeagueRequestVM";

            // SuperChopContestLeague is sent as its quoted ToString text. The envelope is
            // returned, so the caller converts Data itself.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"superChopContestLeague\": \"" + inputModel.SuperChopContestLeague.ToString() + "\",\"longitude\": " + inputModel.Longitude.ToString() + ",\"latitude\": " + inputModel.Latitude.ToString() + "}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> JoinLeague(JoinLeaguePaymentInputModel inputModel)
        {
            var endPoint = "DraftLobby/JoinLeague";

            // Nine keys: team name and manual promo code are escaped, the insurance flag and
            // purchase total are quoted ToString text, and the coordinates go last as bare
            // numbers.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"superChopContestLeague\": \"" + inputModel.SuperChopContestLeague.ToString() + "\",\"teamName\": \"" + JsonText(inputModel.TeamName) + "\",\"insurancePurchased\": \"" + inputModel.InsurancePurchased.ToString() + "\",\"purchaseTotal\": \"" + inputModel.PurchaseTotal.ToString() + "\",\"manualPromoCodeApplied\": \"" + JsonText(inputModel.ManualPromoCodeApplied) + "\",\"longitude\": " + inputModel.Longitude.ToString() + ",\"latitude\": " + inputModel.Latitude.ToString() + "}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<PromoCodeValidationResponse> ValidatePromoCode(PromoCodeValidationInputModel inputModel)
        {
            var endPoint = "DraftLobby/ValidatePromoCode";

            // The contest flag is sent under the key superChopContest, which differs from the
            // superChopContestLeague key that the join calls use.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"promoCode\": \"" + JsonText(inputModel.PromoCode) + "\",\"superChopContest\": \"" + inputModel.SuperChopContest.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PromoCodeValidationResponse>();
        }

        public static async Task<ResponseModel> GetLTUID(GetLTUID_Guillotine inputModel)
        {
            var endPoint = "DraftLobby/GetLTUID";

            // Keys are capitalized (SiteUserID, TeamName, LeagueID) and no session ID is sent; the
            // caller reads the result from the returned envelope.
            var payload = "{\"SiteUserID\": \"" + inputModel.SiteUserID.ToString() + "\",\"TeamName\": \"" + JsonText(inputModel.TeamName) + "\",\"LeagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<MyTeamsViewModelForMobile> GetMyTeamsVM(MyTeamsInputModel inputModel)
        {
            var endPoint = "Team/GetMyTeams";

            // Sends the same three keys as GetLeagues, but here Data is a single JSON object
            // rather than an array.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"deviceToken\": \"" + inputModel.DeviceToken + "\",\"androidDeviceToken\": \"" + inputModel.AndroidDeviceToken + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<MyTeamsViewModelForMobile>();
        }

        public static async Task<GuillotinePrivateLeagueRolloverVM> GetPrivateLeaguesUserOwnedTeamInPreviousSeason(MyTeamsInputModel inputModel)
        {
            var endPoint = "Team/GetPrivateLeaguesUserOwnedTeamInPreviousSeason";

            // Sends only the session ID, even though MyTeamsInputModel also carries device tokens.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotinePrivateLeagueRolloverVM>();
        }

        public static async Task<MyTeamsFlyoutViewModel> GetMyTeamsFlyoutVM(MyTeamsInputModel inputModel)
        {
            var endPoint = "Team/GetMyTeamsFlyoutViewModel";

            // Same body as GetMyTeamsVM, directed at the flyout endpoint; the Data object is
            // converted into the flyout model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"deviceToken\": \"" + inputModel.DeviceToken + "\",\"androidDeviceToken\": \"" + inputModel.AndroidDeviceToken + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<MyTeamsFlyoutViewModel>();
        }

        public static async Task<ResponseModel> SetTeamFavoriteState(MyTeamsFlyoutInputModel inputModel)
        {
            var endPoint = "Team/SetTeamFavoriteState";

            // Favorite is sent as its ToString text inside quotes, not as a JSON boolean,
            // alongside the league and team IDs.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"favorite\": \"" + inputModel.Favorite.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<IEnumerable<TeamStateSummaryItem>> GetTeamsStateSummaryVMForMobile(MyTeamsInputModel inputModel)
        {
            var endPoint = "Team/GetTeamsStateSummaryVMForMobile";

            // OwnerID and LTUID are inserted as-is inside quotes, alongside the session ID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ownerID\": \"" + inputModel.OwnerID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<IEnumerable<TeamStateSummaryItem>>();
        }

        public static async Task<PlayerCardViewModelForMobile> GetPlayerCard(PlayerCardInputModel inputModel)
        {
            var endPoint = "Team/GetPlayerCard";

            // No session ID is sent; the card is identified only by league ID and the unescaped
            // player ID.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PlayerCardViewModelForMobile>();
        }

        public static async Task<PlayerCardStatsForMobile> PlayerCardStatsForMobile(PlayerCardInputModel inputModel)
        {
            var endPoint = "Team/PlayerCardStatsForMobile";

            // Posts the same league and player body as GetPlayerCard to the stats endpoint.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PlayerCardStatsForMobile>();
        }

        public static async Task<GuillotineMobile_CreatePrivateLeagueVM> GetCreatePrivateLeagueVM(CreatePrivateLeagueInputModel inputModel)
        {
            var endPoint = "DraftLobby/GetCreatePrivateLeagueVM";

            // Sends only the session ID to fetch the data for the private league creation form.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineMobile_CreatePrivateLeagueVM>();
        }

        public static async Task<ResponseModel> CreateNewPrivateLeagueRequest(CreatePrivateLeagueInputModel inputModel)
        {
            var endPoint = "DraftLobby/CreateNewPrivateLeagueRequest";

            // Eighteen keys. Only draft start time, league name and creator team name pass through
            // JsonText; every other value is quoted ToString text. DraftStartDate gets no explicit
            // format here, unlike SetDraftTime.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"," +
                "\"leagueTypeID\": \"" + inputModel.LeagueTypeID.ToString() + "\"," +
                "\"startWeek\": \"" + inputModel.StartWeek.ToString() + "\"," +
                "\"numberOfTeams\": \"" + inputModel.NumberOfTeams.ToString() + "\"," +
                "\"expectedNumberOfTeams\": \"" + inputModel.ExpectedNumberOfTeams.ToString() + "\"," +
                "\"draftClockInSeconds\": \"" + inputModel.DraftClockInSeconds.ToString() + "\"," +
                "\"draftStartDate\": \"" + inputModel.DraftStartDate.ToString() + "\"," +
                "\"draftStartTime\": \"" + JsonText(inputModel.DraftStartTime) + "\"," +
                "\"expandRosters\": \"" + inputModel.ExpandRosters.ToString() + "\"," +
                "\"allowTrading\": \"" + inputModel.AllowTrading.ToString() + "\"," +
                "\"unlockFreeAgents\": \"" + inputModel.UnlockFreeAgents.ToString() + "\"," +
                "\"faabProcessingScheduleID\": \"" + inputModel.FAABProcessingScheduleID.ToString() + "\"," +
                "\"leagueName\": \"" + JsonText(inputModel.LeagueName) + "\"," +
                "\"creatorTeamName\": \"" + JsonText(inputModel.CreatorTeamName) + "\"," +
                "\"privateLeagueRecordInserted\": \"" + inputModel.PrivateLeagueRecordInserted.ToString() + "\"," +
                "\"privateLeagueRecordID\": \"" + inputModel.PrivateLeagueRecordID + "\"," +
                "\"autoRandomizeDraftOrderPreDraft\": \"" + inputModel.AutoRandomizeDraftOrderPreDraft.ToString() + "\"," +
                "\"teamManagementMode\": \"" + inputModel.TeamManagementMode.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<GuillotineMobile_PrivateLeaguePaymentVM> GetPrivateLeaguePaymentVM(PrivateLeaguePaymentInputModel inputModel)
        {
            var endPoint = "DraftLobby/GetPrivateLeaguePaymentVM";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"guillotinePrivateLeagueID\": \"" + inputModel.GuillotinePrivateLeagueID + "\"}";

            // Writes the private league ID to the console before the request is sent.
            System.Console.WriteLine("GetPrivateLeaguePaymentVM: " + inputModel.GuillotinePrivateLeagueID);

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineMobile_PrivateLeaguePaymentVM>();
        }

        public static async Task<ResponseModel> CreatePrivateLeague(PrivateLeaguePaymentInputModel inputModel)
        {
            var endPoint = "DraftLobby/CreatePrivateLeague";

            // Sends the same body as GetPrivateLeaguePaymentVM and returns the envelope instead of
            // a view model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"guillotinePrivateLeagueID\": \"" + inputModel.GuillotinePrivateLeagueID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<bool> UserIsPrivateLeagueCommish(MyTeamsFlyoutInputModel inputModel)
        {
            var endPoint = "Team/UserIsPrivateLeagueCommish";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            // Only ResultCode 1 counts as the commissioner; any other code yields false, and Data
            // is not read.
            return responseModel.ResultCode == 1;
        }

        public static async Task<IEnumerable<LeagueTeam>> GetLeagueTeams(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueTeams";

            // Sends only the league ID; Data is a JSON array of teams.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<LeagueTeam>>();
        }

        public static async Task<RostersVM> GetRostersVM(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetRostersVM";

            // Sends only the league ID and converts the Data object into the rosters view model.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<RostersVM>();
        }

        public static async Task<SetLineupVM> GetSetLineupVM(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetSetLineupVM";

            // Posts the league and team pair, both quoted, and converts the Data object into the
            // lineup model.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<SetLineupVM>();
        }

        public static async Task<TeamRosterForFLPopupVM> GetTeamLineupVM(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetTeamLineupVM";

            // Same league and team body as GetSetLineupVM, sent to the team lineup endpoint.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<TeamRosterForFLPopupVM>();
        }

        public static async Task<IEnumerable<TeamRosterForPopupVM_RosterSlot>> GetTeamRosterForFLDraftRoomVM(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetTeamRosterForFLDraftRoomVM";

            // Same league and team body, but Data is a JSON array of roster slots.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TeamRosterForPopupVM_RosterSlot>>();
        }

        public static async Task<string> GetZombieLeagueMsg(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetZombieLeagueMsgVM";

            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            // Data is expected to be the message itself. ToString on a string returns it
            // unchanged, and a null Data throws NullReferenceException.
            return responseModel.Data.ToString();
        }

        public static async Task<string> GetCommishMsg(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetCommishMsgVM";

            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            // Reads the commissioner message the same way as GetZombieLeagueMsg, from a body that
            // holds only the league ID.
            return responseModel.Data.ToString();
        }

        public static async Task<bool> CommishMessageInteract(MessageInteractInputModel inputModel)
        {
            var endPoint = "Team/CommishMessageInteractVM";

            // Capitalized keys. Only MessageText is escaped, and MessageType is sent as quoted
            // ToString text.
            var payload = "{\"SiteUserID\": \"" + inputModel.SiteUserID.ToString() + "\",\"LeagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"MessageText\": \"" + JsonText(inputModel.MessageText) + "\",\"MessageType\": \"" + inputModel.MessageType.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            // Convert.ToBoolean accepts a JSON true or false, or the text True or False. A null
            // Data gives false, and any other text throws FormatException.
            return Convert.ToBoolean(responseModel.Data);
        }

        public static async Task<string> GetAdminMsg(MyTeamsInputModel inputModel)
        {
            var endPoint = "Team/GetAdminMsgVM";

            // The key is spelled SessionID with a capital S; Data is returned as text.
            var payload = "{\"SessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel.Data.ToString();
        }

        public static async Task<string> GetAdminMsgByLeague(GetAdminMessagesInputModel inputModel)
        {
            var endPoint = "Team/GetAdminMsgByLeagueVM";

            // Sends the league ID and the league type ID, both quoted; the message is returned as
            // Data text.
            var payload = "{\"LeagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"CALMEDORLeagueTypeID\": \"" + inputModel.CALMEDORLeagueTypeID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel.Data.ToString();
        }

        public static async Task<ResponseModel> ProcessMovePlayerRequest(MovePlayerRequestInputModel inputModel)
        {
            var endPoint = "Team/ProcessMovePlayerRequest";

            // The LTUID and both reference strings are inserted raw inside quotes, so their
            // internal format is defined by the server and not parsed here.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sourceReferenceInfo\": \"" + inputModel.SourceReferenceInfo + "\",\"destinationReferenceInfo\": \"" + inputModel.DestinationReferenceInfo + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<FreeAgentPickupViewModel> GetFreeAgentAddPlayerVM(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/GetFreeAgentAddPlayerVM";

            // Only the search text is escaped. The max-per-position value is sent under the
            // all-lowercase key maxperposition, and the flags are quoted ToString text.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"position\": \"" + inputModel.Position + "\",\"maxperposition\": \"" + inputModel.MaxPerPosition.ToString() + "\",\"searchText\": \"" + JsonText(inputModel.SearchText) + "\",\"includeRosteredPlayers\": \"" + inputModel.IncludeRosteredPlayers.ToString() + "\",\"requestMode\": \"" + inputModel.RequestMode.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FreeAgentPickupViewModel>();
        }

        public static async Task<FreeAgentDropPlayerViewModel> GetFreeAgentDropPlayerVM(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/GetFreeAgentDropPlayerVM";

            // Sends the team's LTUID and the requested player, whose drop choices the returned
            // model lists.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"requestedPlayerID\": \"" + inputModel.RequestedPlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FreeAgentDropPlayerViewModel>();
        }

        public static async Task<DropPlayerVM> GetDropPlayerVM(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/GetDropPlayerVM";

            // Sends only the LTUID and converts the Data object into the drop view model.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DropPlayerVM>();
        }

        public static async Task<FCFSPickupConfirmViewModel> GetFCFSPickupConfirmVM(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/GetFCFSPickupConfirmVM";

            // Sends the same three keys as SubmitFCFSPickupRequest, so the confirmation shown
            // describes the same requested and dropped pair that the submit later posts.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"requestedPlayerID\": \"" + inputModel.RequestedPlayerID + "\",\"dropPlayerID\": \"" + inputModel.DropPlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FCFSPickupConfirmViewModel>();
        }

        public static async Task<ResponseModel> SubmitFCFSPickupRequest(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/SubmitFCFSPickupRequest";

            // Performs the pickup for the requested and dropped players and returns the envelope
            // with the outcome.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"requestedPlayerID\": \"" + inputModel.RequestedPlayerID + "\",\"dropPlayerID\": \"" + inputModel.DropPlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<FAABLandingVM> GetFAABLandingVM(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/GetFAABLandingVM";

            // Posts the session and LTUID pair and converts the Data object into the FAAB landing
            // view model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FAABLandingVM>();
        }

        public static async Task<ResponseModel> SetUserNotifyUpcomingFAABRuns(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/SetUserNotifyUpcomingFAABRuns";

            // The notification preference is sent as quoted ToString text together with the
            // session ID; no LTUID is included.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"notifyUpcomingFAABRuns\": \"" + inputModel.NotifyUpcomingFAABRuns.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> HideFAABTutorialVideo(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/HideFAABTutorialVideo";

            // Sends the tutorial-hide flag as quoted text with the session ID only.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"hideFAABTutorialVideo\": \"" + inputModel.HideFAABTutorialVideo.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<FAABCreateBidGroupLandingVM> GetFAABCreateBidGroupLandingVM(FAABCreateBidGroupLandingInputModel inputModel)
        {
            var endPoint = "Team/GetFAABCreateBidGroupLandingVM";

            // Posts the session and LTUID pair and converts the Data object into the bid group
            // creation model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FAABCreateBidGroupLandingVM>();
        }

        public static async Task<LeagueFAABBalancesVM> GetLeagueFAABBalancesVM(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueFAABBalancesVM";

            // Same session and LTUID body, converted into the league FAAB balances model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueFAABBalancesVM>();
        }

        public static async Task<ResponseModel> SaveBidGroup(FAABBidGroupInputModel inputModel)
        {
            var endPoint = "Team/SaveBidGroup";

            // Requested and dropped player lists are inserted raw inside quotes, so each travels
            // as one string whose internal layout the server defines.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"bidGroupID\": \"" + inputModel.BidGroupID.ToString() + "\",\"requestedPlayers\": \"" + inputModel.RequestedPlayers + "\",\"dropPlayers\": \"" + inputModel.DropPlayers + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> DeleteBidGroup(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/DeleteBidGroup";

            // The bid group ID goes under the all-lowercase key bidgroupid, as it does in
            // CopyBidGroup.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"bidgroupid\": \"" + inputModel.BidGroupID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> CopyBidGroup(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/CopyBidGroup";

            // Same three-key body as DeleteBidGroup; only the endpoint differs, so the two calls
            // must not be swapped.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"bidgroupid\": \"" + inputModel.BidGroupID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<FAABResultsVM> GetFAABResultsVM(FAABBidGroupInputModel inputModel)
        {
            var endPoint = "Team/GetFAABResultsVM";

            // FAABRunDate is sent with its default ToString output and no explicit format.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"faabRunDate\": \"" + inputModel.FAABRunDate.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FAABResultsVM>();
        }

        public static async Task<LeagueStandingsVM> GetLeagueStandingsVM(LeagueStandingsInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueStandingsVM";

            // Posts the session and LTUID pair and converts the Data object into the standings
            // model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueStandingsVM>();
        }

        public static async Task<IEnumerable<Team>> GetFirstRoundDraftOrder(DraftOrderInputModel inputModel)
        {
            var endPoint = "Team/GetFirstRoundDraftOrder";

            // Sends only the league ID; Data is a JSON array of teams in first-round order.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<Team>>();
        }

        public static async Task<ResponseModel> SetFirstRoundDraftOrder(DraftOrderInputModel inputModel)
        {
            var endPoint = "Team/SetFirstRoundDraftOrder";

            // DraftOrderInfo is inserted raw inside quotes, alongside the session and league IDs.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"draftOrderInfo\": \"" + inputModel.DraftOrderInfo + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> SetDraftTime(DraftStartTimeInputModel inputModel)
        {
            var endPoint = "Team/SetDraftTime";

            // The date is formatted with the pattern yyyy-MM-ddTHH:mm:ss and no zone offset, while
            // the start time travels separately as escaped text.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"draftStartDate\": \"" + inputModel.DraftStartDate.ToString("yyyy-MM-ddTHH:mm:ss") + "\",\"draftStartTime\": \"" + JsonText(inputModel.DraftStartTime) + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<bool> GetEndOfSeasonStatusVM(LeagueInputModel input)
        {
            var endPoint = "Team/GetEndOfSeasonStatusVM";

            var payload = "{\"leagueID\": \"" + input.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            // Converts Data with Convert.ToBoolean, so a null Data reads as false, as in
            // CommishMessageInteract.
            return Convert.ToBoolean(responseModel.Data);
        }

        public static async Task<GuillotineZombieStandings> GetZombieLeagueStandingsVM(LeagueStandingsInputModel inputModel)
        {
            var endPoint = "Team/GetZombieLeagueStandingsVM";

            // Posts the same session and LTUID body as GetLeagueStandingsVM to the zombie
            // standings endpoint.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineZombieStandings>();
        }

        public static async Task<LeagueTransactionsVM> GetLeagueTransactionsVM(LeagueTransactionsInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueTransactionsVM";

            // Team ID and league week are quoted ToString text next to the session and LTUID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"leagueWeek\": \"" + inputModel.LeagueWeek.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueTransactionsVM>();
        }

        public static async Task<ResponseModel> DropPlayer(FreeAgentPickupInputModel inputModel)
        {
            var endPoint = "Team/DropPlayer";

            // Sends only the LTUID and the dropped player's ID, without a session ID.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"dropPlayerID\": \"" + inputModel.DropPlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<TradeLauncherViewModel> GetTradeLauncherVM(TradeLauncherInputModel inputModel)
        {
            var endPoint = "Team/GetTradeLauncherVM";

            // Posts the session and LTUID pair and converts the Data object into the trade
            // launcher model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<TradeLauncherViewModel>();
        }

        public static async Task<CreateTradeOfferViewModel> GetCreateTradeOfferVM(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/GetCreateTradeOfferVM";

            // Adds the other team's ID to the session and LTUID to fetch the offer-building view.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"otherTeamID\": \"" + inputModel.OtherTeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<CreateTradeOfferViewModel>();
        }

        public static async Task<ResponseModel> CreateAndOfferTrade(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/CreateAndOfferTrade";

            // Offered and requested player lists are raw strings, and the FAAB amounts are quoted
            // ToString text; the plain envelope is returned without roster validation handling.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"otherTeamID\": \"" + inputModel.OtherTeamID.ToString() + "\",\"faabDollarsOffered\": \"" + inputModel.FAABDollarsOffered.ToString() + "\",\"playersOffered\": \"" + inputModel.PlayersOffered + "\",\"faabDollarsRequested\": \"" + inputModel.FAABDollarsRequested.ToString() + "\",\"playersRequested\": \"" + inputModel.PlayersRequested + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<TradeResponseModel> CreateAndOfferTrade2021(NewTradeInputModel inputModel)
        {
            var endPoint = "Team/CreateTrade2021";

            // createOnly is fixed to false as a bare JSON boolean. The drop list key starts with a
            // capital P (PlayersDroppedByInitiatingTeam), unlike its neighbours.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"createOnly\": false,\"otherTeamID\": \"" + inputModel.OtherTeamID.ToString() + "\",\"playersOfferedByInitiatingTeam\": \"" + inputModel.PlayersOfferedByInitiatingTeam + "\",\"playersRequestedByInitiatingTeam\": \"" + inputModel.PlayersRequestedByInitiatingTeam + "\",\"PlayersDroppedByInitiatingTeam\": \"" + inputModel.PlayersDroppedByInitiatingTeam + "\",\"faabDollarsOffered\": \"" + inputModel.FAABDollarsOffered.ToString() + "\",\"faabDollarsRequested\": \"" + inputModel.FAABDollarsRequested.ToString() + "\"}";

            // Uses GetTradeResponseModel, so a failed request yields a freshly constructed
            // TradeResponseModel instead of an exception.
            var responseModel = await GetTradeResponseModel(endPoint, payload);

            // Result codes 4, 5 and 6 mark replies whose Data is a roster validation object, which
            // is then converted and stored. For any other code, RosterValidationInfo keeps its
            // constructed value and Data is left as received.
            if (responseModel.ResultCode == 4 ||
                responseModel.ResultCode == 5 ||
                responseModel.ResultCode == 6)
            {
                var rosterValidationInfo = ((JObject)responseModel.Data).ToObject<TradeRosterValidationResult>();
                responseModel.RosterValidationInfo = rosterValidationInfo;
            }

            return responseModel;
        }

        public static async Task<TradeLandingVM> GetTradeLandingVM(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/GetTradeLandingVM";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<TradeLandingVM>();
        }

        public static async Task<ResponseModel> AcceptTradeOffer(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/AcceptTradeOffer";

            // Accepts an offer through the older endpoint; the plain envelope carries no roster
            // validation details.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"tradeOfferID\": \"" + inputModel.TradeOfferID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<TradeResponseModel> AcceptTradeOffer2021(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/AcceptTradeOffer2021";

            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"tradeOfferID\": \"" + inputModel.TradeOfferID.ToString() + "\"}";

            // Acceptance through the trade-aware helper, so roster conflicts can be reported back
            // to the caller.
            var responseModel = await GetTradeResponseModel(endPoint, payload);

            // Handles codes 4, 5 and 6 the same way as CreateAndOfferTrade2021, storing the
            // converted roster validation object on the result.
            if (responseModel.ResultCode == 4 ||
                responseModel.ResultCode == 5 ||
                responseModel.ResultCode == 6)
            {
                var rosterValidationInfo = ((JObject)responseModel.Data).ToObject<TradeRosterValidationResult>();
                responseModel.RosterValidationInfo = rosterValidationInfo;
            }

            return responseModel;
        }

        public static async Task<ResponseModel> SetTradeDropPlayers(SetTradeDropPlayersInputModel inputModel)
        {
            var endPoint = "Team/SetTradeDropPlayers";

            // PlayersDropped is a raw string inserted inside quotes, sent with the trade offer ID.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"tradeOfferID\": \"" + inputModel.TradeOfferID.ToString() + "\",\"playersDropped\": \"" + inputModel.PlayersDropped + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> RejectTradeOffer(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/RejectTradeOffer";

            // Same body as AcceptTradeOffer; only the endpoint decides that the offer is rejected.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"tradeOfferID\": \"" + inputModel.TradeOfferID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> WithdrawTradeOffer(CreateTradeOfferInputModel inputModel)
        {
            var endPoint = "Team/WithdrawTradeOffer";

            // Same body again; this endpoint withdraws an offer made by the calling team.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\",\"sessionID\": \"" + inputModel.SessionID + "\",\"tradeOfferID\": \"" + inputModel.TradeOfferID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<DropPlayersForTradeViewModel> GetTradeDropPlayersForTeamVM(TradeDropPlayersForTeamInputModel inputModel)
        {
            var endPoint = "Team/GetTradeDropPlayersForTeamVM";

            // Sends the proposed trade lists and the current drop list so the server can build the
            // drop-player view.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"otherTeamID\": \"" + inputModel.OtherTeamID.ToString() + "\",\"playersOffered\": \"" + inputModel.PlayersOffered + "\",\"playersRequested\": \"" + inputModel.PlayersRequested + "\",\"playersToDrop\": \"" + inputModel.PlayersToDrop + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DropPlayersForTradeViewModel>();
        }

        public static async Task<LeagueScoreboardVM> GetLeagueScoreboardVM(ScoreboardInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueScoreboardVM";

            // The week number is quoted ToString text, sent with the session and LTUID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"weekNum\": \"" + inputModel.WeekNum.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueScoreboardVM>();
        }

        public static async Task<TeamScoreboardVM> GetTeamScoreboardVM(ScoreboardInputModel inputModel)
        {
            var endPoint = "Team/GetTeamScoreboardVM";

            // Adds rosterTeamID to the scoreboard body to select the team whose scoreboard is
            // returned.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"weekNum\": \"" + inputModel.WeekNum.ToString() + "\",\"rosterTeamID\": \"" + inputModel.RosterTeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<TeamScoreboardVM>();
        }

        public static async Task<DraftDateVM> GetDraftDate(DraftOrderInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftDate";

            // Sends only the league ID and converts the Data object into the draft date model.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DraftDateVM>();
        }

        public static async Task<DraftRoomMobileVM_DraftState> GetDraftState(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftState";

            // Sends only the league ID and converts the Data object into the current draft state.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DraftRoomMobileVM_DraftState>();
        }

        public static async Task<DraftRoomMobileVM> GetDraftRoomViewModel(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftRoomDetails";

            // Identified by the LTUID alone, with no league or session key.
            var payload = "{\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DraftRoomMobileVM>();
        }

        public static async Task<IEnumerable<DraftRoomMobileVM_DraftPosition>> GetDraftOrder(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftOrder";

            // Posts the league and team pair; Data is a JSON array of draft positions.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<DraftRoomMobileVM_DraftPosition>>();
        }

        public static async Task<DraftRoomMobileVM_DraftBoard> GetDraftBoard(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftBoard";

            // Posts the league and team pair and converts the Data object into the full draft
            // board.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DraftRoomMobileVM_DraftBoard>();
        }

        public static async Task<DraftRoomMobileVM_DraftBoard> GetUpdatedPickInfoForDraftBoard(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetUpdatedPickInfoForDraftBoard";

            // startPick and endPick are quoted ToString text, and the result uses the same board
            // model as GetDraftBoard.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"startPick\": \"" + inputModel.StartPick.ToString() + "\",\"endPick\": \"" + inputModel.EndPick.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DraftRoomMobileVM_DraftBoard>();
        }

        public static async Task<IEnumerable<RosterPositionDrafted>> GetRosterPositionsDraftedByTeam(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetRosterPositionsDraftedByTeam";

            // Posts the league and team pair; Data is a JSON array of drafted roster positions.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<RosterPositionDrafted>>();
        }

        public static async Task<IEnumerable<DraftRoomMobileVM_QueuedPlayer>> GetTeamDraftQueue(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetTeamDraftQueue";

            // Posts the league and team pair; Data is a JSON array of queued players.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<DraftRoomMobileVM_QueuedPlayer>>();
        }

        public static async Task<IEnumerable<DraftRoomMobileVM_DraftRoomEvent>> GetRecentDraftRoomEvents(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetRecentDraftRoomEvents";

            // Sends only the league ID; Data is a JSON array of recent draft room events.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<DraftRoomMobileVM_DraftRoomEvent>>();
        }

        public static async Task<ResponseModel> AddPlayerToDraftQueue(DraftQueuePlayerInputModel inputModel)
        {
            var endPoint = "DraftRoom/AddPlayerToDraftQueue";

            // The player ID is inserted unescaped; DraftPlayer and RemovePlayerFromDraftQueue post
            // this same body shape.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> RemovePlayerFromDraftQueue(DraftQueuePlayerInputModel inputModel)
        {
            var endPoint = "DraftRoom/RemovePlayerFromDraftQueue";

            // Same body as AddPlayerToDraftQueue; only the endpoint makes this a removal.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> SwapPlayersInDraftQueue(SwapQueuedPlayersInputModel inputModel)
        {
            var endPoint = "DraftRoom/SwapPlayersInDraftQueue";

            // Both player IDs are inserted raw inside quotes, alongside the league and team IDs.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"movingPlayerID\": \"" + inputModel.MovingPlayerID + "\",\"replacedPlayerID\": \"" + inputModel.ReplacedPlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> DraftPlayer(DraftQueuePlayerInputModel inputModel)
        {
            var endPoint = "DraftRoom/DraftPlayer";

            // Same body as AddPlayerToDraftQueue, so calling this by mistake makes a pick instead
            // of queuing the player.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> SetTeamAutoDraftState(AutoDraftStateInputModel inputModel)
        {
            var endPoint = "DraftRoom/SetTeamAutoDraftState";

            // AutoDraftState is sent as quoted ToString text with the league and team IDs.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"autoDraftState\": \"" + inputModel.AutoDraftState.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> GetTeamAutoDraftState(AutoDraftStateInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetTeamAutoDraftState";

            // The auto-draft state comes back inside the envelope, not as a typed value, so the
            // caller reads it from there.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> InsertDraftRoomHelpRequest(DraftRoomHelpRequestInputModel inputModel)
        {
            var endPoint = "DraftRoom/InsertDraftRoomHelpRequest";

            // The team name is escaped; the league and team IDs are quoted ToString text.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"teamName\": \"" + JsonText(inputModel.TeamName) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<IEnumerable<TeamRosterForPopupVM_RosterSlot>> GetTeamRosterForPopupVM(TeamRosterInputModel inputModel)
        {
            var endPoint = "Team/GetTeamRosterForPopupVM";

            // Posts the league and team pair; Data is a JSON array of roster slots for the popup.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TeamRosterForPopupVM_RosterSlot>>();
        }

        public static async Task<IEnumerable<DraftRoomMobileVM_ChatMessage>> GetDraftRoomChatMessages(DraftRoomChatMessagesInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftRoomChatMessages";

            // windowSize is sent as quoted text next to the league ID; Data is a JSON array of
            // chat messages.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"windowSize\": \"" + inputModel.WindowSize.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<DraftRoomMobileVM_ChatMessage>>();
        }

        public static async Task<ResponseModel> InsertDraftRoomChatMessage(DraftRoomChatMessagesInputModel inputModel)
        {
            var endPoint = "DraftRoom/InsertDraftRoomChatMessage";

            // Only the message text is escaped; the user, team and league IDs are quoted ToString
            // text.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"siteUserID\": \"" + inputModel.SiteUserID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\",\"message\": \"" + JsonText(inputModel.Message) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }


        public static async Task<ResponseModel> DismissDraftStartModeSwitchedMessage(CommishStartDraftNowInputModel inputModel)
        {
            var endPoint = "DraftRoom/DismissDraftStartModeSwitchedMessage";

            // Posts the session and LTUID pair and returns the envelope.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }


        public static async Task<CommishStartDraftNowVM> GetCommishStartDraftNowVM(CommishStartDraftNowInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetCommishStartDraftNowVM";

            // Posts the session and LTUID pair and converts the Data object into the start-now
            // view model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<CommishStartDraftNowVM>();
        }

        public static async Task<ResponseModel> CommishStartDraftNow(CommishStartDraftNowInputModel inputModel)
        {
            var endPoint = "DraftRoom/CommishStartDraftNow";

            // Posts the same session and LTUID body as the getter above.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> RewindDraftPick(CommishDraftInputModel inputModel)
        {
            var endPoint = "DraftRoom/RewindDraftPick";

            // Posts the same two-key body as PauseDraft and ResumeDraft; only the endpoint selects
            // the commissioner action.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> PauseDraft(CommishDraftInputModel inputModel)
        {
            var endPoint = "DraftRoom/PauseDraft";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> ResumeDraft(CommishDraftInputModel inputModel)
        {
            var endPoint = "DraftRoom/ResumeDraft";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<bool> GetLeagueDraftNotificationSentValue(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetLeagueDraftNotificationSentValue";

            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            // Returns Status rather than Data, so a failed request reports whatever Status the new
            // envelope was constructed with.
            return responseModel.Status;
        }

        public static async Task<TeamSettingsVM> GetTeamSettingsVM(TeamSettingsInputModel inputModel)
        {
            var endPoint = "Team/GetTeamSettingsVM";

            // Posts the session and LTUID pair and converts the Data object into the team settings
            // model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<TeamSettingsVM>();
        }

        public static async Task<ResponseModel> UpdateTeamSettings(TeamSettingsInputModel inputModel)
        {
            var endPoint = "Team/UpdateTeamSettings";

            // Values come from the nested TeamSettings object, which must therefore be non-null.
            // The team name is escaped, and the three notification flags are quoted ToString text.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"teamName\": \"" + JsonText(inputModel.TeamSettings.TeamName) + "\",\"enableTradeNotifications\": \"" + inputModel.TeamSettings.EnableTradeNotifications.ToString() + "\",\"enableMessageBoardPostsNotifications\": \"" + inputModel.TeamSettings.EnableMessageBoardPostsNotifications.ToString() + "\",\"enableSlowDraftPickNotifications\": \"" + inputModel.TeamSettings.EnableSlowDraftPickNotifications.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        /// <summary>
        /// Sends the picked file as multipart form data instead of JSON and deserializes the reply
        /// like GetResponseModel. Any exception, including one from opening the file, is swallowed,
        /// and the freshly constructed ResponseModel is returned.
        /// </summary>
        public static async Task<ResponseModel> UploadTeamLogo(FileResult file)
        {
            ResponseModel responseModel = new ResponseModel();

            try
            {
                var content = new MultipartFormDataContent();

                // The form part is named file and carries the picked file's own name as its
                // filename.
                content.Add(new StreamContent(await file.OpenReadAsync()), "file", file.FileName);

                var response = await client.PostAsync(@"Account/UploadTeamLogo", content);
                var returnValue = await response.Content.ReadAsStringAsync();

                responseModel = JsonConvert.DeserializeObject<ResponseModel>(returnValue);
            }
            catch (Exception)
            {

            }

            return responseModel;
        }

        public static async Task<ResponseModel> SetTeamLogoPictureFilename(TeamSettingsInputModel inputModel)
        {
            var endPoint = "Account/SetTeamLogoPictureFilename";

            // Sends the escaped logo filename with the session and LTUID and returns the envelope.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"teamLogoFilename\": \"" + JsonText(inputModel.TeamLogoFilename) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        /// <summary>
        /// Returns null unless Status is true and the Data object converts to a non-null report, so
        /// callers must null-check. When both hold, the report is wrapped in
        /// BiddingDataReportVMExpanded.
        /// </summary>
        public static async Task<BiddingDataReportVMExpanded> GetBiddingDataReportVM(BiddingDataReportInputModel inputModel)
        {
            var endPoint = "Team/GetFAABDataReportVM";

            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            if (responseModel.Status == true)
            {
                var data = ((JObject)responseModel.Data).ToObject<BiddingDataReportVM>();
                if (data != null)
                {
                    return new BiddingDataReportVMExpanded(data);
                }
            }

            return null;
        }

        public static async Task<LeagueMessagesVM> GetLeagueMessagesVM(LeagueMessagesInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueMessagesVM";

            // Posts the session and LTUID pair and converts the Data object into the league
            // messages model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueMessagesVM>();
        }

        public static async Task<LeagueMessageThreadVM> GetLeagueMessageThreadVM(LeagueMessagesInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueMessageThreadVM";

            // The message ID selects the thread and is sent as quoted text.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"messageID\": \"" + inputModel.MessageID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueMessageThreadVM>();
        }

        public static async Task<ResponseModel> CreateNewLeagueMessageThread(LeagueMessagesInputModel inputModel)
        {
            var endPoint = "Team/CreateNewLeagueMessageThread";

            // The subject and body are escaped; the recipient team ID is quoted ToString text.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"recipientTeamID\": \"" + inputModel.RecipientTeamID.ToString() + "\",\"messageSubject\": \"" + JsonText(inputModel.MessageSubject) + "\",\"messageBody\": \"" + JsonText(inputModel.MessageBody) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> PostReplyOnMessageThread(LeagueMessagesInputModel inputModel)
        {
            var endPoint = "Team/PostReplyOnMessageThread";

            // Replies to the thread named by the message ID; only the body is escaped.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"messageID\": \"" + inputModel.MessageID.ToString() + "\",\"messageBody\": \"" + JsonText(inputModel.MessageBody) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<GraveyardVM> GetGraveyardVM(GraveyardInputModel inputModel)
        {
            var endPoint = "Team/GetGraveyardVM";

            // Posts the session and LTUID pair and converts the Data object into the graveyard
            // model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GraveyardVM>();
        }

        public static async Task<PrivateLeagueRenewal> GetPrivateLeagueRenewalUsingPreviousSeasonLeagueID(RenewPrivateLeagueInputModel inputModel)
        {
            var endPoint = "Team/GetPrivateLeagueRenewalUsingPreviousSeasonLeagueID";

            // The previous season's LTUID is inserted raw inside quotes, together with the session
            // ID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"previousSeasonLTUID\": \"" + inputModel.PreviousSeasonLTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PrivateLeagueRenewal>();
        }

        public static async Task<ResponseModel> RenewPrivateLeague(RenewPrivateLeagueInputModel inputModel)
        {
            var endPoint = "Team/RenewPrivateLeague";

            // Sends the same body as the renewal lookup above and returns the envelope.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"previousSeasonLTUID\": \"" + inputModel.PreviousSeasonLTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> EmailPrivateLeagueOwners(RenewPrivateLeagueInputModel inputModel)
        {
            var endPoint = "Team/EmailPrivateLeagueOwners";

            // NewLeagueID is sent under the key leagueID, so it must be the renewed league's ID
            // rather than the previous season's.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.NewLeagueID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<PublicLeagueLandingVM> GetPublicLeagueLandingVM(PublicLeagueLandingInputModel inputModel)
        {
            var endPoint = "DraftLobby/GetPublicLeagueLandingVM";

            // Sends the league ID and the contest flag under the key superChopContestLeague,
            // matching the join calls.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"superChopContestLeague\": \"" + inputModel.SuperChopContestLeague.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PublicLeagueLandingVM>();
        }

        public static async Task<ResponseModel> CreateChangeEmailAddressRequest(SessVarsInputModel inputModel)
        {
            var endPoint = "Account/CreateChangeEmailAddressRequest";

            // Sends only the session ID and returns the envelope for the caller to inspect.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<WithdrawalRequest> GetWithdrawalRequest(WithdrawalRequestInputModel inputModel)
        {
            var endPoint = "Account/GetWithdrawalRequest";

            // The withdrawal transaction ID is quoted ToString text, sent with the session ID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"withdrawalRequestAccountTranID\": \"" + inputModel.WithdrawalRequestAccountTranID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<WithdrawalRequest>();
        }

        public static async Task<ResponseModel> ResendWithdrawalRequestConfirmationEmail(WithdrawalRequestInputModel inputModel)
        {
            var endPoint = "Account/ResendWithdrawalRequestConfirmationEmail";

            // Same body as GetWithdrawalRequest, sent to the endpoint that resends the
            // confirmation email.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"withdrawalRequestAccountTranID\": \"" + inputModel.WithdrawalRequestAccountTranID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<IEnumerable<MobileBannerAd>> GetMobileBannerAdsForCarousel(MobileBannerAdsInputModel inputModel)
        {
            var endPoint = "Team/GetMobileBannerAdsForCarousel";

            // Sends only the session ID; Data is a JSON array of banner ads.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<MobileBannerAd>>();
        }

        public static async Task<PopupLeagueMenuViewModel> GetLeagueMenuVM(LeagueMenuInputModel inputModel)
        {
            var endPoint = "Team/GetLeagueMenuVM";

            // Posts the session and LTUID pair and converts the Data object into the popup menu
            // model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PopupLeagueMenuViewModel>();
        }

        public static async Task<PriroLinAndMostRecentMessageVM> GetLeaguesAndMostRecentMessage(MostRecentMessageInputModel inputModel)
        {
            var endPoint = "Team/GetLeaguesAndMostRecentMessage";

            // Sends only the session ID and converts the Data object into the
            // leagues-and-latest-message model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<PriroLinAndMostRecentMessageVM>();
        }

        public static async Task<GuillotineChatVM> GetChatVM(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetChatVM";

            // Posts the session and LTUID pair and converts the Data object into the league chat
            // model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineChatVM>();
        }

        public static async Task<GuillotineDirectMessageVM> GetDirectMessageVM(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetDirectMessageVM";

            // team1ID and team2ID pick the direct message thread; both are quoted ToString text.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"team1ID\": \"" + inputModel.Team1ID.ToString() + "\",\"team2ID\": \"" + inputModel.Team2ID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineDirectMessageVM>();
        }

        public static async Task<GuillotineChatStateVM> GetChatStateVM(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetChatStateVM";

            // GetChatStateVM, GetChatUpdateStatusVM and GetDirectMessageThreadStateVM all return
            // GuillotineChatStateVM, each from its own endpoint.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineChatStateVM>();
        }

        public static async Task<GuillotineChatStateVM> GetChatUpdateStatusVM(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetChatUpdateStatusVM";

            // Same two-key body as GetChatStateVM, sent to the update-status endpoint.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineChatStateVM>();
        }

        public static async Task<GuillotineChatStateVM> GetDirectMessageThreadStateVM(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetDirectMessageThreadStateVM";

            // Adds the two team IDs so the state refers to one direct message thread.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"team1ID\": \"" + inputModel.Team1ID.ToString() + "\",\"team2ID\": \"" + inputModel.Team2ID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<GuillotineChatStateVM>();
        }

        public static async Task<IEnumerable<GuillotineChatMessage>> GetUnviewedChatMessages(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetUnviewedChatMessages";

            // Posts the session and LTUID pair; Data is a JSON array of chat messages.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<GuillotineChatMessage>>();
        }

        public static async Task<IEnumerable<GuillotineChatMessage>> GetUnviewedLeagueChatMessages(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetUnviewedLeagueChatMessages";

            // Same body as GetUnviewedChatMessages, sent to the league chat endpoint.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<GuillotineChatMessage>>();
        }

        public static async Task<ResponseModel> SetLastViewedChatMessage(ChatInputModel inputModel)
        {
            var endPoint = "Team/SetLastViewedChatMessage";

            // otherTeamID and lastMessageIDViewed are quoted ToString text, sent with the session
            // and LTUID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"otherTeamID\": \"" + inputModel.OtherTeamID.ToString() + "\",\"lastMessageIDViewed\": \"" + inputModel.LastMessageIDViewed.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<IEnumerable<GuillotineChatMessage>> GetUnviewedDirectMessageThreadChatMessages(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetUnviewedDirectMessageThreadChatMessages";

            // Sends the session and LTUID only; no team pair is included even though the results
            // come from direct message threads.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<GuillotineChatMessage>>();
        }

        public static async Task<ResponseModel> InsertNewChatMessage(ChatInputModel inputModel)
        {
            var endPoint = "Team/InsertNewChatMessage";

            // Only the message text is escaped; the recipient team ID is quoted ToString text.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"recipientTeamID\": \"" + inputModel.RecipientTeamID.ToString() + "\",\"message\": \"" + JsonText(inputModel.Message) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<LeagueTeamsInfoModalVM> GetLeagueTeamsInfoModalVM(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetLeagueTeamsInfoModalVM";

            // Posts the session and LTUID pair and converts the Data object into the teams info
            // modal model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<LeagueTeamsInfoModalVM>();
        }

        public static async Task<IEnumerable<TeamSummaryItemForMobile>> GetUsersTeamsForNav(SessVarsInputModel inputModel)
        {
            var endPoint = "Team/GetUsersTeamsForNav";

            // Sends only the session ID; Data is a JSON array of team summaries for navigation.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TeamSummaryItemForMobile>>();
        }

        public static async Task<IEnumerable<DraftRoomMobileVM_DraftedPlayer>> GetTeamRosterForDraftRoom(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetTeamRoster";

            // Posts the league and team pair to DraftRoom/GetTeamRoster; Data is a JSON array of
            // drafted players.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<DraftRoomMobileVM_DraftedPlayer>>();
        }

        public static async Task<FullPlayerStatsVM> GetDraftRoomPlayerStatsVM(DraftQueuePlayerInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftRoomPlayerStatsVM";

            // Sends only the unescaped player ID and converts the Data object into the full stats
            // model.
            var payload = "{\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<FullPlayerStatsVM>();
        }

        public static async Task<UserActivityFeedVM> GetUserActivityFeedVM(ChatInputModel inputModel)
        {
            var endPoint = "Team/GetUserActivityFeedVM";

            // Sends only the session ID, although ChatInputModel also carries an LTUID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<UserActivityFeedVM>();
        }

        public static async Task<IEnumerable<PlayerNewsItemForMobile>> GetPlayerNews()
        {
            var endPoint = "Team/GetPlayerNews";

            // Posts an empty body; Data is a JSON array of player news items.
            var payload = "";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<PlayerNewsItemForMobile>>();
        }

        public static async Task<IEnumerable<TortaFenContentArticle>> GetContentArticles()
        {
            var endPoint = "Team/GetContentArticles";

            // Posts an empty body; Data is a JSON array of content articles.
            var payload = "";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TortaFenContentArticle>>();
        }

        public static async Task<IEnumerable<TortaFenContentArticle>> GetContentArticlesByPlayer(PlayerCardInputModel inputModel)
        {
            var endPoint = "Team/GetContentArticlesByPlayer";

            // Sends the same league and player body as GetPlayerCard; Data is a JSON array of
            // articles.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"playerID\": \"" + inputModel.PlayerID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TortaFenContentArticle>>();
        }

        public static async Task<IEnumerable<TortaFenPlayerRanking>> GetPlayersRanking()
        {
            var endPoint = "Team/GetPlayersRanking";

            // Posts an empty body; Data is a JSON array of player rankings.
            var payload = "";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TortaFenPlayerRanking>>();
        }

        public static async Task<IEnumerable<TeamStatusInformationForDraftRoom>> GetTeamStatusInformationForDraftRoom(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetTeamStatusInformationForDraftRoom";

            // Posts the league and team pair; Data is a JSON array of team status entries.
            var payload = "{\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamID\": \"" + inputModel.TeamID.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JArray)responseModel.Data).ToObject<IEnumerable<TeamStatusInformationForDraftRoom>>();
        }

        public static async Task<JoinGuillotinePrivateLeagueRequestVM> GetJoinGuillotinePrivateLeagueRequestVM(JoinLeagueRequestInputModel inputModel)
        {
            var endPoint = "DraftLobby/GetJoinGuillotinePrivateLeagueRequestVM";

            // The join reference is escaped through JsonText and sent with the session ID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"privateLeagueJoinLeagueRef\": \"" + JsonText(inputModel.PrivateLeagueJoinLeagueRef) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<JoinGuillotinePrivateLeagueRequestVM>();
        }

        public static async Task<UserCanJoinGuillotinePrivateLeagueValidationResult> JoinGuillotinePrivateLeague(JoinLeagueRequestInputModel inputModel)
        {
            var endPoint = "DraftLobby/JoinGuillotinePrivateLeague";

            // The team name is escaped, and the validation result is read from the Data object.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"leagueID\": \"" + inputModel.LeagueID.ToString() + "\",\"teamName\": \"" + JsonText(inputModel.TeamName) + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<UserCanJoinGuillotinePrivateLeagueValidationResult>();
        }

        public static async Task<DraftRoomCommishToolsVM> GetDraftRoomCommishToolsVM(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/GetDraftRoomCommishToolsVM";

            // Posts the session and LTUID pair and converts the Data object into the commissioner
            // tools model.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return ((JObject)responseModel.Data).ToObject<DraftRoomCommishToolsVM>();
        }


        public static async Task<ResponseModel> UpdateDraftOrderSettingsForGuillotinePrivateLeague(DraftRoomInputModel inputModel)
        {
            var endPoint = "DraftRoom/UpdateDraftOrderSettingsForGuillotinePrivateLeague";

            // The auto-randomize flag is sent as quoted ToString text with the session and LTUID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"ltuid\": \"" + inputModel.LTUID + "\",\"autoRandomizeDraftOrderBefore\": \"" + inputModel.AutoRandomizeDraftOrderBefore.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }




        public static async Task<ResponseModel> CloseYourAccount(SessVarsInputModel inputModel)
        {
            var endPoint = "Account/CloseYourAccount";

            // Sends only the session ID; the caller reads the closure outcome from the envelope.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }

        public static async Task<ResponseModel> DeactivateYourAccount(SelfExclusionInputModel inputModel)
        {
            var endPoint = "Account/DeactivateYourAccount";

            // DurationInMonths is sent as quoted ToString text together with the session ID.
            var payload = "{\"sessionID\": \"" + inputModel.SessionID + "\",\"durationInMonths\": \"" + inputModel.DurationInMonths.ToString() + "\"}";

            var responseModel = await GetResponseModel(endPoint, payload);

            return responseModel;
        }
    }
}
