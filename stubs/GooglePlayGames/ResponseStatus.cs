// Stand-in for the Google Play Games package's GooglePlayGames.BasicApi.ResponseStatus, as its caller
// CommonTypesUtil reads it: success values are above zero, errors are zero or below.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        Failure = 0,
        InternalError = -1
    }
}
