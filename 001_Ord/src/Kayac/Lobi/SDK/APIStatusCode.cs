/*
 * API status codes: zero means success, and the errors start at 100.
 */
namespace Kayac.Lobi.SDK
{
    public enum APIStatusCode
    {
        Success = 0,
        NetworkError = 100,
        ResponseError = 101,
        FatalError = 102,
    }
}
