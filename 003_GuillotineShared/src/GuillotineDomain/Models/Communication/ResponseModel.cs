/*
 * Defines the envelopes for API replies and for app error reports. The reply models carry a
 * message, a success flag, an untyped Data object that callers cast or convert themselves, and a
 * numeric result code. TradeResponseModel adds trade roster validation details, which are kept in
 * a result object with a nested counts object.
 */
namespace Guillotine.Shared.Models
{
	public class ResponseModel
    {
        public string Message { get; set; }

        public bool Status { get; set; }

        /// <summary>
        /// Typed as object, so its runtime type depends on how the reply was produced or
        /// deserialized.
        /// </summary>
        public object Data { get; set; }

        public int ResultCode { get; set; }

        public ResponseModel()
        {
        }

        public ResponseModel(string message, bool status, object data, int resultCode)
        {
            Message = message;
            Status = status;
            Data = data;
            ResultCode = resultCode;
        }
    }

    public class AppErrorReport
    {
        public string Screen { get; set; }
        public string Method { get; set; }
        public string ApiCall { get; set; }
        public string Payload { get; set; }
        public string ExceptionMessage { get; set; }

        public AppErrorReport()
        {
        }

        public AppErrorReport(string screen, string method, string apiCall, string payload, string exceptionMessage)
        {
            Screen = screen;
            Method = method;
            ApiCall = apiCall;
            Payload = payload;
            ExceptionMessage = exceptionMessage;
        }

        /// <summary>
        /// This shorter constructor leaves Screen and Method null.
        /// </summary>
        public AppErrorReport(string apiCall, string payload, string exceptionMessage)
        {
            ApiCall = apiCall;
            Payload = payload;
            ExceptionMessage = exceptionMessage;
        }
    }

    public class TradeResponseModel
    {
        public string Message { get; set; }

        public bool Status { get; set; }

        public object Data { get; set; }

        public int ResultCode { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it stays null unless assigned or deserialized.
        /// </summary>
        public TradeRosterValidationResult RosterValidationInfo { get; set; }

        public TradeResponseModel()
        {
        }

        public TradeResponseModel(string message, bool status, object data, int resultCode)
        {
            Message = message;
            Status = status;
            Data = data;
            ResultCode = resultCode;
        }
    }

    public class TradeRosterValidationResult
	{
        public bool Valid { get; set; }
        public int ResultCode { get; set; }
        public string Message { get; set; }
        public TradeOfferRosterValidationInfoVM InfoVM { get; set; }

        /// <summary>
        /// Starts invalid with an empty message and a non-null InfoVM, so code can read the nested
        /// counts without a null check.
        /// </summary>
        public TradeRosterValidationResult()
        {
            this.Valid = false;
            this.ResultCode = 0;
            this.Message = string.Empty;
            this.InfoVM = new TradeOfferRosterValidationInfoVM();
        }
    }

	/// <summary>
	/// Holds the roster counts used to judge a trade: league limits, current starters, bench and
	/// IR, and the roster size after the trade.
	/// </summary>
	public class TradeOfferRosterValidationInfoVM
	{
        public string TeamName { get; set; }
        public int LeagueRosterSize { get; set; }
        public int TeamRosterSize { get; set; }
        public int NumIRSlots { get; set; }
        public int NumStarters { get; set; }
        public int NumOnBench { get; set; }
        public int NumOnIR { get; set; }
        public int RosterSizeAfterTrade { get; set; }
    }
}
