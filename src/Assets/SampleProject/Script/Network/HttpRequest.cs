/*
 * Wraps UniRx WWW requests as observables. Get and Post are HttpSource subclasses that issue a
 * request with an optional timeout. HttpRequest is a component placed on the HTTP manager's
 * object; it subscribes to a source, maps failures to the app's error types, and destroys itself
 * after the first response or error, which is how the manager's connecting check learns that a
 * request has ended. WWWW gives one view over either a live WWW or cached bytes.
 */
using UnityEngine;
using UniRx;
using System;
using System.Collections.Generic;

using briteren.framework.util;
using app.web.api.error;
using System.Security.Authentication;

namespace briteren.framework.network
{
    public class HttpSource : IObservable< WWW >
    {
        public string _url;
        public Dictionary< string, string > _headers;
        /// <summary>
        /// Timeout in seconds; null means no Timeout operator is applied.
        /// </summary>
        public float? _timeOutDuration;

        public virtual IDisposable Subscribe( IObserver< WWW > observer )
        {
            return null;
        }
    }

    public class Get : HttpSource
    {
        public static Get create( string url, Dictionary< string, string > headers, float? timeOutDuration = null )
        {
            return new Get()
            {
                _url = url,
                _headers = headers,
                _timeOutDuration = timeOutDuration
            };
        }

        public override IDisposable Subscribe( IObserver< WWW > observer )
        {
            if( this._timeOutDuration != null )
            {
                // The Do logs the URL only when a response arrives, not when the request starts.
                // The Timeout operator turns a slow request into a TimeoutException that
                // errorHandle maps later.
                return ObservableWWW.GetWWW( _url, _headers )
					.Do( _ => Debug.Log( this._url ) )
                                .Timeout( TimeSpan.FromSeconds( (double)this._timeOutDuration ) )
                                .Subscribe( observer );
            }
            else
            {
                return ObservableWWW.GetWWW( _url, _headers )
					.Do( _ => Debug.Log( this._url ) )
                                .Subscribe( observer );
            }
        }
    }

    public class Post : HttpSource
    {
        public byte[] _postData;

        public static Post create( string url, byte[] postData, Dictionary< string, string > headers, float? timeOutDuration = null )
        {
            return new Post()
            {
                _url = url,
                _headers = headers,
                _postData = postData,
                _timeOutDuration = timeOutDuration
            };
        }

        public override IDisposable Subscribe( IObserver< WWW > observer )
        {
            if( this._timeOutDuration != null )
            {
                return ObservableWWW.PostWWW( _url, _postData, _headers )
										   .Do( _ => Debug.Log( this._url ) )
                                           .Timeout( TimeSpan.FromSeconds( (double)this._timeOutDuration ) )
                                           .Subscribe( observer );
            }
            else
            {
                return ObservableWWW.PostWWW( _url, _postData, _headers )
				                           .Do( _ => Debug.Log( this._url ) )
                                           .Subscribe( observer );
            }
        }
    }

    public class HttpRequest : MonoBehaviour, IObservable< WWW >
    {
        private HttpSource _sorce;

        public static HttpRequest create()
        {
            var go = HttpManager.instance.gameObject;
            // The component lives on the manager's own object, which is what
            // HttpManager.isConnecting counts for as long as it exists.
            return go.AddComponent< HttpRequest >();
        }

        public HttpRequest setup( HttpSource source, bool destroy = true )
        {
            _sorce = source;
            return this;
        }

        public IDisposable Subscribe( IObserver< WWW > observer )
        {
            // Each subscription starts a new request from the stored source. Because the component
            // destroys itself on the first response or error, one component serves one request.
            var disposable = this.errorHandle( _sorce )
                                .Subscribe( response =>
                                            {
                                                observer.OnNext( response );
                                                Destroy( this );
                                            }, error =>
                                            {
                                                observer.OnError( error );
                                                Destroy( this );
                                            }, observer.OnCompleted );

            // AddTo registers the subscription for disposal when the game object holding this
            // component is destroyed.
            return disposable.AddTo( this );
        }

        public IObservable< TResponse > errorHandle< TResponse >( IObservable< TResponse > s )
        {
            // A TimeoutException from the Timeout operator becomes タイムアウト, with the original kept
            // in its exception field.
            return s.Catch( ( TimeoutException error ) =>
                {
                    var ex = new タイムアウト();
                    ex.exception = error;
                    return Observable.Throw< TResponse >( ex );
                } )
                   .Catch( ( WWWErrorException error ) =>
                {
                    // A WWW error that carries a response becomes HttpError with the numeric
                    // status, so a 404 gives HttpError(404). One without a response becomes
                    // システムネットワークエラー.
                    if( error.HasResponse == true )
                    {
                        var ex = new HttpError( ( (int)error.StatusCode ) );
                        ex.exception = error;
                        return Observable.Throw< TResponse >( ex );
                    }

                    var ex2 = new システムネットワークエラー();
                    ex2.exception = error;
                    return Observable.Throw< TResponse >( ex2 );//エラーを再送する
                } )
                   .Catch( ( Exception error ) =>
                {
                    // Any other exception, including those raised by the earlier Catch handlers,
                    // is passed on unchanged.
                    return Observable.Throw< TResponse >( error );
                } );

        }
    }

    /// <summary>
    /// WWW
    /// </summary>
    public class WWWW
    {
        /// <summary>
        /// Each constructor sets one source. The getters read _www when it is present and fall back
        /// to the cached bytes otherwise.
        /// </summary>
        private UnityEngine.WWW _www;
        private UnityEngine.Texture2D _texture;

        public WWWW( UnityEngine.WWW www )
        {
            this._www = www;
        }

        // キャッシュファイルの中身から
        private byte[] _bytes;
        public WWWW( byte[] bytes )
        {
            this._bytes = bytes;
        }

        public byte[] bytes
        {
            get
            {
                return this._www != null ? this._www.bytes : this._bytes;
            }
        }

        public string text
        {
            get
            {
                // Cached bytes are decoded as UTF-8.
                return this._www != null ? this._www.text : System.Text.Encoding.UTF8.GetString( this._bytes );
            }
        }

        public UnityEngine.Texture2D texture
        {
            get
            {
                // The texture is built on first access and then cached. For cached bytes, a 2x2
                // placeholder is created and LoadImage resizes it to the decoded image.
                if( this._texture == null )
                {
                    Debug.Log( "WWW => Texture2D" );
                    if( this._www != null ) this._texture = this._www.texture;
                    else { this._texture = new UnityEngine.Texture2D( 2, 2 ); this._texture.LoadImage( this._bytes ); }
                }
                return this._texture;
            }
        }
    }
}
