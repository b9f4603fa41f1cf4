/*
 * Coupon kinds; zero is None, so an unset CouponType reads as None.
 */
namespace DalviDex.Logic.Enumerations
{
	public enum CouponType
	{
		None = 0,
		RebuyCoupon = 1,
		Coupon = 2
	}
}
