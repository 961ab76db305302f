// Stands in for UniRx's Unity bindings: UnityEventExtensions.AsObservable, UnityUIComponentExtensions.OnClickAsObservable,
// ObservableWWW (GetWWW/PostWWW through WWW in a coroutine on the MainThreadDispatcher) and WWWErrorException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static class UnityEventExtensions
	{
		public static IObservable<Unit> AsObservable(this UnityEvent unityEvent) => Rx.Create<Unit>(o =>
		{
			UnityAction a = () => o.OnNext(Unit.Default);
			unityEvent.AddListener(a);
			return Disposable.Create(() => unityEvent.RemoveListener(a));
		});
		public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent) => Rx.Create<T>(o =>
		{
			UnityAction<T> a = v => o.OnNext(v);
			unityEvent.AddListener(a);
			return Disposable.Create(() => unityEvent.RemoveListener(a));
		});
	}

	public static class UnityUIComponentExtensions
	{
		public static IObservable<Unit> OnClickAsObservable(this Button button) => button.onClick.AsObservable();
	}

	/// <summary>Thrown (as OnError) when a WWW ends with an error. HasResponse/StatusCode come from the "404 Not Found" style error.</summary>
	public class WWWErrorException : Exception
	{
		public string RawErrorMessage { get; private set; }
		public bool HasResponse { get; private set; }
		public string Text { get; private set; }
		public System.Net.HttpStatusCode StatusCode { get; private set; }

		public WWWErrorException(WWW www, string text)
		{
			RawErrorMessage = www.error;
			Text = text;
			var parts = (RawErrorMessage ?? "").Split(' ', ':');
			if (parts.Length != 0 && int.TryParse(parts[0], out var code)) { HasResponse = true; StatusCode = (System.Net.HttpStatusCode)code; }
		}
		public override string Message => RawErrorMessage;
		public override string ToString() => string.IsNullOrEmpty(Text) ? RawErrorMessage : RawErrorMessage + " " + Text;
	}

	public static class ObservableWWW
	{
		static Dictionary<string, string> H(Dictionary<string, string> h) => h ?? new Dictionary<string, string>();
		static IObservable<WWW> Fetch(Func<WWW> make, IProgress<float> progress)
			=> Observable.FromCoroutineCore<WWW>((o, t) => Run(make(), o, progress, t));
		static IEnumerator Run(WWW www, IObserver<WWW> observer, IProgress<float> progress, CancellationToken cancel)
		{
			using (www)
			{
				// A progress reporter that throws is not caught here, so the exception leaves the
				// coroutine; UniRx itself passes it to the observer's OnError and stops.
				while (!www.isDone && !cancel.IsCancellationRequested)
				{
					progress?.Report(www.progress);
					yield return null;
				}
				if (cancel.IsCancellationRequested) yield break;
				progress?.Report(www.progress);
				if (!string.IsNullOrEmpty(www.error)) { observer.OnError(new WWWErrorException(www, www.text)); yield break; }
				observer.OnNext(www);
				observer.OnCompleted();
			}
		}

		public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, null, H(headers)), progress);
		public static IObservable<WWW> PostWWW(string url, byte[] postData, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, postData, H(headers)), progress);
	}
}
