/*
 * Fetches profile pictures through the Facebook SDK's Graph API. LoadOrDownloadAvatar fills a
 * RawImage from a texture cache keyed by id, or requests a 111x111 picture and caches it.
 * DownloadAvatar sets an Image sprite without using the cache. Each LoadOrDownloadAvatar call
 * first clears the whole cache once it holds more than 50 entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class FBAvatarDownloader : Singleton<FBAvatarDownloader> {
    bool isFlushing = false;
    Dictionary<string, Texture2D> cachedTexture = new Dictionary<string, Texture2D>();

    public void LoadOrDownloadAvatar(RawImage ava, string id) {
        FlushCache();
        if (cachedTexture.ContainsKey(id)) {
            ava.texture = cachedTexture[id];
        }
        else {
            FB.API(FBAvatarDownloader.Getpicture(id, 111, 111), HttpMethod.GET, result => {
                if (result.Error != null || result.Texture == null) {
                    return;
                }
                if (result.Texture != null) {
                    // Two requests for the same id can both complete. This check stops Add from
                    // throwing on the second one.
                    if (!cachedTexture.ContainsKey(id)) {
                        cachedTexture.Add(id, result.Texture);
                    }
                    // ava may have been destroyed while the request was pending; Unity's
                    // overloaded null check covers that case.
                    if (ava != null) {
                        ava.texture = result.Texture;
                    }
                }
            }, null);
        }
    }

    public void DownloadAvatar(Image ava, string userId) {
        FB.API(FBAvatarDownloader.Getpicture(userId, 111, 111), HttpMethod.GET, result => {
            if (result.Error != null) {
                return;
            }
            if (result.Texture == null) {
                return;
            }
            if (result.Texture != null) {
                ava.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            }
        }, null);
    }

    public void FlushCache() {
        // Example: with 51 cached textures, the next call empties the map, so every later load
        // downloads again.
        if (cachedTexture.Count > 50) {
            cachedTexture.Clear();
        }
    }

    /// <summary>
    /// Builds a relative Graph path starting with /id/picture. Each non-null option adds a
    /// &amp;name=value pair to the query. With no options and onlyURL false, the bare path is
    /// returned.
    /// </summary>
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false) {
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : string.Empty;
        query += height != null ? "&height=" + height.ToString() : string.Empty;
        query += type != null ? "&type=" + type : string.Empty;
        if (onlyURL) {
            query += "&redirect=false";
        }
        if (query != string.Empty) {
            url = string.Format("{0}?g{1}", url, query);
        }
        return url;
    }
}
