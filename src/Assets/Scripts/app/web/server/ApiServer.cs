/*
 * Server base types. Reading domain on Server, ApiServer or JsonServer throws, so a subclass must
 * override it before use. userAgent returns null on Server but an empty string on ApiServer and
 * ContentsServer. The two image servers inherit the empty user agent and return domains from App
 * settings.
 */
using System;
using app.web.server;

namespace app.web.server
{
    public class Server
    {
        public virtual string domain 
        {
            get
            {
                throw new Exception();
            }
        }

        public virtual string userAgent
        {
            get
            {
                return null;
            }
        }
    }

	public class ApiServer
	{
        public virtual string domain
		{
			get
			{
				throw new Exception();
			}
		}
				
		public virtual string userAgent
		{
			get
			{
				return string.Empty;
			}
		}
	}

    public class JsonServer
    {
        public virtual string domain
        {
            get
            {
                throw new Exception();
            }
        }
    }

    public class ContentsServer
    {
        public virtual string userAgent
        {
            get
            {
                return string.Empty;
            }
        }
    }

    public class CardThumbnailImageServer : ContentsServer
    {
        /// <summary>
        /// This domain is newly declared here, because ContentsServer has no domain member to
        /// override.
        /// </summary>
        public virtual string domain
        {
            get
            {
                return App.cardThumnailImageServer;
            }
        }
    }

    public class ImageServer : ContentsServer
    {
        public virtual string domain
        {
            get
            {
                return App.imageServer;
            }
        }
    }
}
