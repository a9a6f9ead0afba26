// Stand-in for the TapTap SDK (bootstrap, common types, login): a local sign-in with no network.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace TapTap.Common
{
    public enum RegionType
    {
        CN,
        IO
    }

    public class TapConfig
    {
        public string clientID;

        public class Builder
        {
            private readonly TapConfig _config = new TapConfig();

            public Builder ClientID(string clientId)
            {
                _config.clientID = clientId;
                return this;
            }

            // Token, server and region only matter to the online service, which there is none of here.
            public Builder ClientToken(string clientToken)
            {
                return this;
            }

            public Builder ServerURL(string serverUrl)
            {
                return this;
            }

            public Builder RegionType(RegionType regionType)
            {
                return this;
            }

            public TapConfig ConfigBuilder()
            {
                return _config;
            }
        }
    }

    public class TapException : Exception
    {
        public int code;
        public string message;

        public TapException(int code, string message) : base(message)
        {
            this.code = code;
            this.message = message;
        }
    }
}

namespace TapTap.Bootstrap
{
    using TapTap.Common;

    public static class TapBootstrap
    {
        internal static string ClientId;

        public static void Init(TapConfig config)
        {
            ClientId = config.clientID;
        }
    }
}

namespace TapTap.Login
{
    using TapTap.Bootstrap;
    using TapTap.Common;

    public class AccessToken
    {
        public string kid;
        public string macKey;
    }

    public class Profile
    {
        public string name;
        public string openid;
    }

    /// <summary>
    /// Signs in on this machine: it works once TapBootstrap and TapLogin were both set up for the same client id, and
    /// the account, its token and its profile follow from that id.
    /// </summary>
    public static class TapLogin
    {
        private static string _clientId;
        private static AccessToken _token;

        public static void Init(string clientId)
        {
            _clientId = clientId;
        }

        public static async Task<AccessToken> Login()
        {
            await Task.Yield();
            if (string.IsNullOrEmpty(_clientId) || _clientId != TapBootstrap.ClientId)
            {
                throw new TapException(1, "TapTap SDK is not initialized for this client id");
            }
            string hash = Hash(_clientId);
            _token = new AccessToken { kid = hash.Substring(0, 16), macKey = hash.Substring(16, 16) };
            return _token;
        }

        public static async Task<Profile> FetchProfile()
        {
            await Task.Yield();
            if (_token == null)
            {
                throw new TapException(2, "not logged in");
            }
            string openid = Hash(_token.kid);
            return new Profile { name = "TapTap user " + openid.Substring(0, 6), openid = openid };
        }

        private static string Hash(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }
    }
}
