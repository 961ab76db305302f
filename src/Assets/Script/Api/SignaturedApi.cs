/*
 * Turns one API call into an observable that delivers its outcome once. When onResponse or
 * onFailure runs, it stores the result or error, marks the call done and notifies every pending
 * observer. Observers that subscribe after that are notified at once from the stored result.
 * toResponse maps the JSON text to the response type, then runs error-code checking, the type's
 * check step and its success hook before the response is returned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using app.web.api.error;

namespace app.web.api
{
		/// <summary>
		/// 署名付きAPI: レスポンスをIObservableで返す (1回だけ OnNext + OnCompleted、または OnError)
		/// </summary>
		public class SignaturedApi<TResponse> : Api, IObservable<TResponse> where TResponse : Api.Response
		{
				List<IObserver<TResponse>> _observers = new List<IObserver<TResponse>>();
				bool _done;
				TResponse _response;
				Exception _error;

				public IDisposable Subscribe(IObserver<TResponse> observer)
				{
						if(_done)
						{
								notify(observer);
								// A late subscriber has already been notified, so it gets a
								// disposer with no list, and disposing it does nothing.
								return new Unsubscriber(null, null);
						}
						_observers.Add(observer);
						return new Unsubscriber(_observers, observer);
				}

				class Unsubscriber : IDisposable
				{
						List<IObserver<TResponse>> _list;
						IObserver<TResponse> _observer;
						public Unsubscriber(List<IObserver<TResponse>> list, IObserver<TResponse> observer) { _list = list; _observer = observer; }
						public void Dispose() { if(_list != null) _list.Remove(_observer); _list = null; }
				}

				void notify(IObserver<TResponse> observer)
				{
						if(_error != null) { observer.OnError(_error); return; }
						observer.OnNext(_response);
						observer.OnCompleted();
				}

				void complete()
				{
						_done = true;
						// The observers are copied and the list is cleared before notifying. An
						// observer that disposes during its callback then removes from an empty
						// list, and one that subscribes is notified directly because _done is
						// already true.
						var observers = _observers.ToArray();
						_observers.Clear();
						foreach(var observer in observers) notify(observer);
				}

				protected override void onResponse(object response)
				{
						_response = (TResponse)response;
						complete();
				}

				protected override void onFailure(Exception error)
				{
						_error = error;
						complete();
				}

				// WWW => レスポンス (JSON)
				protected override object toResponse(WWW www)
				{
						TResponse response;
						try
						{
								response = LitJson.JsonMapper.ToObject<TResponse>(www.text);
						}
						catch
						{
								throw new JSONパースエラー();
						}
						if(response == null) throw new JSONパースエラー();
						response.json = www.text;

						response.checkErrorCode();

						response.check();

						response.onSuccess();

						return response;
				}
		}
}
