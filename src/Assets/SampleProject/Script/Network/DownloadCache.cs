/*
 * Caches downloaded files under persistentDataPath/DownloadCache and keeps loaded textures in a
 * static dictionary keyed by path. Texture loading tries memory first, then the disk file, and
 * then downloads through a Downloader, saving the bytes to disk before decoding. The sprite loader
 * wraps the resulting texture. clear only forgets the in-memory textures, while delete also
 * removes the cache directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using briteren.framework.network;

namespace briteren.framework.resource
{
    /// <summary>
    /// ダウンロードしたコンテンツのキャッシュ (Application.persistentDataPath/DownloadCache/ 以下)
    /// </summary>
    public static class DownloadCache
    {
        // 読み込み済みテクスチャ
        private static Dictionary< string, Texture2D > _textures = new Dictionary< string, Texture2D >();

        public static string root
        {
            get { return Application.persistentDataPath + "/DownloadCache/"; }
        }

        private static string fullPath( string path )
        {
            // Rooted paths are used as given and relative ones are appended to root. Example:
            // "img/a.png" becomes root + "img/a.png".
            return Path.IsPathRooted( path ) ? path : root + path;
        }

        /// <summary>
        /// 読み込み済みのテクスチャを忘れる
        /// </summary>
        public static void clear()
        {
            _textures.Clear();
        }

        /// <summary>
        /// キャッシュファイルがあるか
        /// </summary>
        public static bool isExist()
        {
            // A file in any subdirectory counts; a missing directory, or a tree with no files,
            // gives false.
            return Directory.Exists( root ) && Directory.EnumerateFiles( root, "*", SearchOption.AllDirectories ).Any();
        }

        /// <summary>
        /// そのパスのキャッシュファイルがあるか
        /// </summary>
        public static bool isExist( string path )
        {
            return File.Exists( fullPath( path ) );
        }

        /// <summary>
        /// キャッシュファイルをすべて消す
        /// </summary>
        public static void delete()
        {
            Debug.Log( "DownloadCache: 削除" );
            clear();
            if( Directory.Exists( root ) )
            {
                Directory.Delete( root, true );
            }
        }

        public static void cache( string path, byte[] bytes )
        {
            var file = fullPath( path );
            // Creates any missing parent directories so nested paths can be written; an existing
            // file is overwritten.
            Directory.CreateDirectory( Path.GetDirectoryName( file ) );
            File.WriteAllBytes( file, bytes );
        }

        public static void downloadFromCache( string path, Action< WWWW > onSuccess, Action< Exception > onError )
        {
            byte[] bytes;
            try
            {
                // Read failures such as a missing file go to onError instead of being thrown;
                // onSuccess runs outside the try, so its own exceptions propagate.
                bytes = File.ReadAllBytes( fullPath( path ) );
            }
            catch( Exception exception )
            {
                onError( exception );
                return;
            }
            onSuccess( new WWWW( bytes ) );
        }

        public static void loadTexture2DFromCacheOrDownload( Downloader downloader, string path, Action< Texture2D > onSuccess, Action< Exception > onError )
        {
            Texture2D texture;
            // An entry that compares equal to null, such as a destroyed texture, falls through to
            // a reload.
            if( _textures.TryGetValue( path, out texture ) && texture != null )
            {
                onSuccess( texture );
                return;
            }

            Action< WWWW > onLoad = wwww =>
            {
                var loaded = wwww.texture;
                _textures[ path ] = loaded;
                onSuccess( loaded );
            };

            if( File.Exists( fullPath( path ) ) )
            {
                downloadFromCache( path, onLoad, onError );
                return;
            }

            downloader.download( wwww =>
            {
                // The bytes are saved before decoding, so after clear the next load comes from
                // disk instead of the network.
                cache( path, wwww.bytes );
                onLoad( wwww );
            }, onError );
        }

        public static void loadSpriteFromCacheOrDownload( Downloader downloader, string path, Action< Sprite > onSuccess, Action< Exception > onError )
        {
            loadTexture2DFromCacheOrDownload( downloader, path, texture =>
            {
                // A null texture is passed on as null instead of becoming a sprite.
                if( texture == null )
                {
                    onSuccess( null );
                    return;
                }
                // The sprite covers the whole texture with its pivot at the centre.
                onSuccess( Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), new Vector2( 0.5f, 0.5f ) ) );
            }, onError );
        }
    }
}
