/*
 * Login reply that can carry one LoginData record or a sequence of them.
 */
namespace Renvetra.Onyx.Login.Core.Responses {
    using System.Collections.Generic;
    using Renvetra.Onyx.Core.Messages.Responses;

    public class ServerResponseLoginMessage : ServerResponseMessage {
        /// <summary>
        /// These are public fields rather than properties, and both default to null.
        /// </summary>
        public LoginData SingleData;
        public IEnumerable<LoginData> MultiData;
    }
}
