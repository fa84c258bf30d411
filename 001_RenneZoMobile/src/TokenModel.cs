/*
 * Request and response shapes for getting and refreshing an access token, held as four plain
 * classes nested in TokenModel. Each property name is the JSON key itself. Newtonsoft writes the
 * names exactly as spelled and matches them without regard to case when reading, so token_Type
 * still binds to a token_type key.
 */
using System;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class TokenModel
    {
        public class TokenInput
        {
            public string username { get; set; }
            public string password { get; set; }
            public string client_id { get; set; }
            public string grant_type { get; set; }
            public bool passCodeEnabled { get; set; }
            public string client_secret { get; set; }

        }

        public class TokenOutput
        {
            public string access_token { get; set; }
            public string token_Type { get; set; }
            public int expires_In { get; set; }
            public string refresh_Token { get; set; }
            public string client_Id { get; set; }
            public string userName { get; set; }
            /// <summary>
            /// JsonProperty maps the dot-prefixed keys .issued and .expires. Both values are
            /// nullable, so an absent key leaves null.
            /// </summary>
            [JsonProperty(".issued")]
            public DateTime? issued { get; set; }
            [JsonProperty(".expires")]
            public DateTime? expires { get; set; }
        }

        public class RefreshTokenInput
        {
            public string refresh_Token { get; set; }
            public string client_Id { get; set; }
            public string grant_Type { get; set; }
            public string client_Secret
            {
                get;
                set;
            }
            
        }

        public class RefreshTokenOutput
        {
            public string access_Token { get; set; }
            public string token_Type { get; set; }
            public int expires_In { get; set; }
            public string refresh_Token { get; set; }
            public string client_Id { get; set; }
            public string userName { get; set; }
            /// <summary>
            /// These carry no JsonProperty, so they bind only to keys named issued and expires.
            /// </summary>
            public DateTime? issued { get; set; }
            public DateTime? expires { get; set; }
        }


    }

}
