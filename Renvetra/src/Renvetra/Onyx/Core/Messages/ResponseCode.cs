/*
 * Error codes for responses: 0 is success, and the 9000s are client-side failures.
 */
namespace Renvetra.Onyx.Core.Messages
{
    public static class ResponseCode
    {
        public const int NO_ERROR = 0;
        public const int CONNECTION_ISSUE = 9000;
        public const int CONNECTION_ISSUE_DECODE_FAIL = 9001;
    }
}
