/*
 * Per-user aggregate record keyed by TransactionMonth and TransactionYear, as received from the
 * server. Newtonsoft binds each property to the camel-case key named in its attribute.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class UserAggregateCommissionResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// _rid, _self, _ts and _etag carry no JsonProperty, so they bind to keys spelled exactly
        /// like the property names.
        /// </summary>
        public string _rid { get; set; }

        public string _self { get; set; }

        public int _ts { get; set; }

        public string _etag { get; set; }

        [JsonProperty("docType")]
        public string DocType { get; set; }

        [JsonProperty("partitionKey")]
        public string PartitionKey { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        /// <summary>
        /// Month and year arrive as strings, so they need parsing before any numeric ordering; as
        /// text, "10" sorts before "9".
        /// </summary>
        [JsonProperty("transactionMonth")]
        public string TransactionMonth { get; set; }

        [JsonProperty("transactionYear")]
        public string TransactionYear { get; set; }

        [JsonProperty("cumulativePVP")]
        public double CumulativePVP { get; set; }

        [JsonProperty("cumulativeGVP")]
        public double CumulativeGVP { get; set; }

        [JsonProperty("downLineActiveUsers")]
        public List<string> DownLineActiveUsers { get; set; }

        [JsonProperty("isCommissionDistributed")]
        public bool IsCommissionDistributed { get; set; }

        /// <summary>
        /// This is non-nullable, so a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("lastUpdatedDateTime")]
        public DateTime LastUpdatedDateTime { get; set; }


    }
}
