/*
 * Defines request errors that carry the failing URL, the inner exception and an error callback.
 * The ServerRequest base has an empty virtual start for subclasses to override.
 */
using System;
using UnityEngine;
using briteren.framework;
using briteren.framework.flow;
using briteren.framework.network;
using LitJson;
using app.web.server;

namespace app.web
{
    public class ServerRequestError : Exception 
    {
        public string          url;
        public Exception       exception;
        public Action          onError;
    }

    public class UnkownServerRequestError : ServerRequestError
    {
    }

    // ApiManagerのキューに積まれ、順番が来たら start() されるリクエスト
    public class ServerRequest : MonoBehaviour
    {
        public virtual void start() {}
    }
}
