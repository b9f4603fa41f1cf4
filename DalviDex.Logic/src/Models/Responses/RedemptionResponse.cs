/*
 * Single redemption response; Redemption binds by property name.
 */
namespace DalviDex.Logic.Models.Responses
{
    public class RedemptionResponse : ResponseBase
    {
        public Redemption Redemption { get; set; }
    }
}
