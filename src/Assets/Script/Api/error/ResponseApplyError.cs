/*
 * ResponseApplyError uses the fixed code 999, which is outside ResponseCode, and keeps its message
 * in detail; HttpError takes any code.
 */
using app.web.api;

namespace app.web.api.error
{
		public class ResponseApplyError : ApiError
		{
				public ResponseApplyError(string message) : base(999) { this.detail = message; }
		}

		public class HttpError : ApiError
		{
				public HttpError(int errorCode) : base(errorCode) {}
		}
}
