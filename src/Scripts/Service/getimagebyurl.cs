using Facebook.Unity;
using UnityEngine;

// A Facebook user's picture: the texture is handed back at once and filled when the picture arrives.
public class getimagebyurl : Singleton<getimagebyurl>
{
    public Texture2D getimageid(string id)
    {
        Texture2D texture = new Texture2D(128, 128);
        FB.API(FBAvatarDownloader.Getpicture(id, 128, 128), HttpMethod.GET, result =>
        {
            if (result.Error == null && result.Texture != null)
            {
                texture.LoadImage(result.Texture.EncodeToPNG());
            }
        });
        return texture;
    }
}
