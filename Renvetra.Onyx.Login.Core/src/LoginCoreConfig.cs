/*
 * Supplies fixed settings for the login service through static getters: a database connection
 * string plus base URLs for the leaderboard and login HTTP APIs.
 */
namespace Renvetra.Onyx.Login.Core {
    using System;
    using Renvetra.Onyx.Core;

    public class LoginCoreConfig : Config {
        public static String ConnectionString {
            // Each read returns the same literal, so moving the database means editing this
            // string.
            get { return "server=localhost;uid=root;pwd=;database=renvetra_login_db;SslMode=None;convert zero datetime=True;"; }
        }

        public static String LeaderboardServerUrl {
            get { return "http://localhost:18868/api/leaderboard/"; }
        }

        public static String LoginServerUrl {
            get { return "http://localhost:5842/api/login/"; }
        }
    }
}
