namespace app.web.api
{
		/// <summary>
		/// GETリクエストのパラメータ: URLは apiServer + actionName + "?aid=" + apiId + toParameters()
		/// </summary>
		public abstract class GetRequest
		{
				public abstract int apiId { get; }
				public abstract string actionName { get; }
				public abstract string toParameters();			// "&name=value" の連結

				public virtual float? timeOutDuration { get { return null; } }		// null: Define.HttpTimeoutDuration
				public virtual bool signed { get { return true; } }							// false: ログイン (鍵がまだない)
		}
}
