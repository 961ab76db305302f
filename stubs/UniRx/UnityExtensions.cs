// Stands in for UniRx's Unity bindings: UnityEventExtensions.AsObservable, UnityUIComponentExtensions
// (OnClickAsObservable, OnValueChangedAsObservable, SubscribeToText...), ObservableWWW (GET/POST through WWW in a
// coroutine on the MainThreadDispatcher) and WWWErrorException.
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
		/// <summary>The current isOn first, then each change.</summary>
		public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) => Rx.Create<bool>(o =>
		{
			o.OnNext(toggle.isOn);
			return toggle.onValueChanged.AsObservable().Subscribe(o);
		});
		public static IObservable<Vector2> OnValueChangedAsObservable(this ScrollRect scrollRect) => scrollRect.onValueChanged.AsObservable();
		public static IDisposable SubscribeToText(this IObservable<string> source, Text text) => source.Subscribe(new AnonymousObserver<string>(x => text.text = x, e => Debug.LogException(e), () => { }));
		public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text) => source.Subscribe(new AnonymousObserver<T>(x => text.text = x?.ToString(), e => Debug.LogException(e), () => { }));
		public static IDisposable SubscribeToInteractable(this IObservable<bool> source, Selectable selectable) => source.Subscribe(new AnonymousObserver<bool>(x => selectable.interactable = x, e => Debug.LogException(e), () => { }));
	}

	/// <summary>Thrown (as OnError) when a WWW ends with an error. HasResponse/StatusCode come from the "404 Not Found" style error.</summary>
	public class WWWErrorException : Exception
	{
		public string RawErrorMessage { get; private set; }
		public bool HasResponse { get; private set; }
		public string Text { get; private set; }
		public System.Net.HttpStatusCode StatusCode { get; private set; }
		public Dictionary<string, string> ResponseHeaders { get; private set; }
		public WWW WWW { get; private set; }

		public WWWErrorException(WWW www, string text)
		{
			WWW = www;
			RawErrorMessage = www.error;
			ResponseHeaders = www.responseHeaders;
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
		static IObservable<T> Fetch<T>(Func<WWW> make, IProgress<float> progress, Func<WWW, T> select)
			=> Observable.FromCoroutineCore<T>((o, t) => Run(make(), o, progress, select, t));
		static IEnumerator Run<T>(WWW www, IObserver<T> observer, IProgress<float> progress, Func<WWW, T> select, CancellationToken cancel)
		{
			using (www)
			{
				while (!www.isDone && !cancel.IsCancellationRequested)
				{
					progress?.Report(www.progress);
					yield return null;
				}
				if (cancel.IsCancellationRequested) yield break;
				progress?.Report(www.progress);
				if (!string.IsNullOrEmpty(www.error)) { observer.OnError(new WWWErrorException(www, www.text)); yield break; }
				observer.OnNext(select(www));
				observer.OnCompleted();
			}
		}

		public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, null, H(headers)), progress, w => w.text);
		public static IObservable<byte[]> GetAndGetBytes(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, null, H(headers)), progress, w => w.bytes);
		public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, null, H(headers)), progress, w => w);
		public static IObservable<string> Post(string url, byte[] postData, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, postData, H(headers)), progress, w => w.text);
		public static IObservable<string> Post(string url, WWWForm content, IProgress<float> progress = null) => Fetch(() => new WWW(url, content), progress, w => w.text);
		public static IObservable<string> Post(string url, WWWForm content, Dictionary<string, string> headers, IProgress<float> progress = null) => Fetch(() => new WWW(url, content.data, Merge(content.headers, headers)), progress, w => w.text);
		public static IObservable<byte[]> PostAndGetBytes(string url, byte[] postData, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, postData, H(headers)), progress, w => w.bytes);
		public static IObservable<WWW> PostWWW(string url, byte[] postData, Dictionary<string, string> headers = null, IProgress<float> progress = null) => Fetch(() => new WWW(url, postData, H(headers)), progress, w => w);
		public static IObservable<WWW> PostWWW(string url, WWWForm content, IProgress<float> progress = null) => Fetch(() => new WWW(url, content), progress, w => w);
		public static IObservable<WWW> PostWWW(string url, WWWForm content, Dictionary<string, string> headers, IProgress<float> progress = null) => Fetch(() => new WWW(url, content.data, Merge(content.headers, headers)), progress, w => w);
		static Dictionary<string, string> Merge(Dictionary<string, string> a, Dictionary<string, string> b)
		{
			var d = new Dictionary<string, string>(a);
			if (b != null) foreach (var kv in b) d[kv.Key] = kv.Value;
			return d;
		}
	}
}
