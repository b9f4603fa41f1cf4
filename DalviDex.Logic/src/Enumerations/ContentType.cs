/*
 * Numbers content kinds: negatives cover segments, redemptions and personal coupons, zero is None
 * (an unset value), and positives cover promotions, alliances, raffles, events and catalogs.
 */
namespace DalviDex.Logic.Enumerations
{
	/// <summary>
	/// Define el tipo de contenido a mostrar
	/// </summary>
	public enum ContentType
	{
        GreenSegment = -6,
        DiamondSegment = -5,
        BlackSegment = -4,
        PendingRedemption = -3,
        OverdueRedemption = -2,
		PersonalCoupon = -1,
		None = 0,
		GeneralPromotion = 1,
		Alliance = 2,
		Raffle = 3,
		InformativeEvent = 4,
		ProductCatalogPoints = 5,
		CatalogContinuityCampaign = 6,
		ProductCatalogContinuityCampaign = 7,
		PersonalPromotion = 8
	}
}
