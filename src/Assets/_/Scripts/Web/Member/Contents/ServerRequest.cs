using System;
using UnityEngine;
using briteren.framework;
using briteren.framework.flow;
using briteren.framework.network;
using LitJson;
using uson;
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
}
