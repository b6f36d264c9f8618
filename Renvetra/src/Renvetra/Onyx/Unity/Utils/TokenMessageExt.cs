/*
 * Converts a TokenMessage to and from JSON: Serialize builds the text with a fixed format string,
 * Deserialize parses it with Json.NET and copies the fields into an existing instance.
 */
using System.Globalization;
using Renvetra.Onyx.Core.Messages;
using Newtonsoft.Json;

namespace Renvetra.Onyx.Unity.Utils {
    public static class TokenMessageExt {
        public static string Serialize(this TokenMessage token)
        {
            // The permission field is always written as an empty object; the expiry uses invariant
            // culture with a time-zone offset, and the F specifiers drop trailing zeros in
            // fractions of a second.
            return string.Format("{{\"data\":{{\"encrypteddeviceid\":\"{0}\",\"expireddt\":\"{1}\",\"gameid\":{2},\"permission\":{3},\"userid\":{4}}},\"signature\":\"{5}\"}}",
                token.Data.EncryptedDeviceId, token.Data.ExpiredDt.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture), token.Data.GameId, "{}", token.Data.UserId, token.Signature);
        }

        public static void Deserialize(this TokenMessage token, string json) {
            // The parsed result is copied into the given token, so the caller keeps using its own
            // instance.
            var result = JsonConvert.DeserializeObject<TokenMessage>(json);

            token.Data = result.Data;
            token.Signature = result.Signature;
        }
    }
}
