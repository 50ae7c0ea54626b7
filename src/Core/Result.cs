using Welririx.Error;

namespace Welririx.Core
{
    /// <summary>
    /// The outcome of a call as the host reads it: a code, a severity and a message.
    /// </summary>
    public class Result
    {
        public static readonly Result Success = new Result(0, ResultSeverity.Success, string.Empty);

        private readonly int _Code;
        private readonly ResultSeverity _Severity;
        private readonly string _Message;

        public Result(int code, ResultSeverity severity, string message)
        {
            _Code = code;
            _Severity = severity;
            _Message = message;
        }

        public Result(int code, Errors error, string message) : this(code, ResultSeverity.Error, message)
        {
        }

        public int Code
        {
            get { return _Code; }
        }

        public ResultSeverity Severity
        {
            get { return _Severity; }
        }

        public string Message
        {
            get { return _Message; }
        }

        /// <summary>
        /// Keeps the worse of the two results; on equal severity the left one.
        /// </summary>
        public static Result operator +(Result left, Result right)
        {
            return right._Severity > left._Severity ? right : left;
        }
    }
}
