using System;
using System.Text;

public class EncryptManager
{
    public const string KEY = "YOUR_ENCRYPTION_KEY";
    private static EncryptManager instance;

    public static string decode(string text)
    {
        // Input that is not valid Base64 throws here, outside the catch in xorMessage.
        var data = Convert.FromBase64String(text);
        var decodedString = xorMessage(Encoding.UTF8.GetString(data)).Trim();

        return decodedString;
    }

    public static string encode(string text)
    {
        var data = Encoding.UTF8.GetBytes(xorMessage(text).Trim());
        var encodedString = Convert.ToBase64String(data);

        return encodedString;
    }


    private static string xorMessage(string message)
    {
        try
        {
            if (message == null) return null;
            var key = KEY.ToCharArray();
            var msgChar = message.ToCharArray();
            var msgLength = msgChar.Length;
            var keyLength = key.Length;
            var output = new char[msgLength];

            // Character i pairs with key[i % keyLength], so a 7-character key is reused from
            // key[0] again at index 7.
            for (var i = 0; i < msgLength; i++)
                output[i] = (char)(msgChar[i] ^ key[i % keyLength]);

            msgChar = null;
            key = null;
            return new string(output);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
