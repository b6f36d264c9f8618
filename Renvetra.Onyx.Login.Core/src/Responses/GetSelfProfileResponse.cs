/*
 * Extends the user profile response with personal details such as location and phone number.
 */
namespace Renvetra.Onyx.Login.Core.Responses {
    using System;

    public class GetSelfProfileResponse : GetUserProfileResponse {
        /// <summary>
        /// True means male; an unset value reads as false, because a bool cannot hold unknown.
        /// </summary>
        public Boolean IsMale { get; set; }
        public String AgeRange { get; set; }
        public String Nationality { get; set; }
        public String Location { get; set; }
        public String PhoneNum { get; set; }
    }
}
