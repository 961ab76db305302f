/*
 * Downloads a wallpaper image by daid for the current player, using the image download timeout. It
 * decodes the reply by its content type: a JPEG body becomes the response texture, and a JSON body
 * becomes a Response read by LitJson.
 */
using UnityEngine;
using System;
using app.util;
using app.network;
using app.web.api.error;

namespace app.web.api
{
    public class pr_download_wallpaper : SignaturedApi<pr_download_wallpaper.Response>
    {
        public class Request : GetRequest
        {
            public int pid;
			public int daid;

            public override int apiId
            {
                get
                {
                    return 18;
                }
            }

            public override string actionName
            {
                get
                {
                    return "pr_download_wallpaper";
                }
            }

            public override float? timeOutDuration
            {
                get
                {
                    return app.util.Define.ImageDownloadTimeoutDuration;
                }
            }

            public override string toParameters()
            {
                var parameters = string.Empty;

                parameters += "&";
                parameters += "pid=" + this.pid;

                parameters += "&";
                parameters += "daid=" + this.daid;

                return parameters;
            }
        }

        public class Response : Api.Response
        {
            public Texture2D _texture;
        }

        public static pr_download_wallpaper create(int daid)
        {
            var api = Api.create<pr_download_wallpaper>();

           	var parameter = new pr_download_wallpaper.Request {
				pid = ApiUtility.pid,
                daid = daid,
			};
            
            api.setup(parameter);

            return api;
        }

        /// <summary>
        /// Matches CONTENT-TYPE as an exact string, so a header with extra parameters or a
        /// different image type goes to the throwing branch.
        /// </summary>
        protected override System.Object toResponse(WWW www)
        {
            Response response = null;

            // The catch-all rethrows JSONパースエラー for any failure in this block, including a missing
            // CONTENT-TYPE key, a LitJson error and the else branch's own throw.
            try
            {
                response = new Response();

                string contentType = www.responseHeaders["CONTENT-TYPE"];

                if (contentType == "image/jpeg")
                {
                    response._texture = www.texture;
                }
                else if (contentType == "application/json")
                {
                    // 中身はJSON
                    response = LitJson.JsonMapper.ToObject<Response>(www.text);
                }
                else
                {
                    throw new JSONパースエラー();
                }
            }
            catch
            {
                throw new JSONパースエラー();
            }

            // Runs on both the image path and the JSON path, in the order error code, check,
            // onSuccess.
            response.checkErrorCode();

            response.check();

            response.onSuccess();

            return response;
        }
    }
}
