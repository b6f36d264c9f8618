/*
 * Adds an FB id and token to a game message and appends both to the base concatenated content,
 * pipe-separated: base|FbId|FbToken.
 */
namespace Renvetra.Onyx.Login.Core.Messages {
    using System;
    using Renvetra.Onyx.Core.Messages;

    public class FbLoginMessage : GameMessage {
        public String FbId { get; set; }
        public String FbToken { get; set; }

        public override String GetConcatenatedContent() {
            return base.GetConcatenatedContent() + "|" + FbId + "|" + FbToken;
        }
    }
}
