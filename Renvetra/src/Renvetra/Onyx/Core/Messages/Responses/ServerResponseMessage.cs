namespace Renvetra.Onyx.Core.Messages.Responses
{
    /// <summary>
    /// Base of every response. ErrorCode 0 means success, so IsSuccess is false whenever ErrorCode is set.
    /// </summary>
    public class ServerResponseMessage
    {
        private bool _isSuccess = true;

        public int ErrorCode { get; set; }

        public bool IsSuccess
        {
            get { return _isSuccess && ErrorCode == ResponseCode.NO_ERROR; }
            set { _isSuccess = value; }
        }

        public ServerResponseMessage()
        {
        }

        public ServerResponseMessage(bool isSuccess, int errorCode)
        {
            _isSuccess = isSuccess;
            ErrorCode = errorCode;
        }
    }
}
