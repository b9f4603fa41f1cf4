/*
 * Response wrapping a Token object, bound by the property name Token.
 */
namespace DalviDex.Logic.Models.Responses
{
    public class TokenResponse : ResponseBase
    {
        public Token Token { get; set; }
    }
}
