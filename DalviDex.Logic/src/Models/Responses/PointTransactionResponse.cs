/*
 * Point transaction history from JSON transactions; the list is created empty, so an omitted field
 * yields zero transactions rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviDex.Logic.Models.Responses
{
    public class PointTransactionResponse : ResponseBase
    {
        public PointTransactionResponse()
        {
            this.PointsTransactions = new List<Transaction>();
        }

        [JsonProperty("transactions")]
        public List<Transaction> PointsTransactions { get; set; }
    }
}
