namespace Guillotine.Shared.Models
{
    // The ResultCode a ResponseModel carries when the server did what was asked (as FAABResultCode.Success).
    public enum ApiResult
    {
        Success = 1
    }
}
