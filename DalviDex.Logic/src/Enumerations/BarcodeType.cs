namespace DalviDex.Logic.Enumerations
{
	/// <summary>
	/// Tipos de códigos de barras
	/// </summary>
	public enum BarcodeType
	{
		/// <summary>
		/// Numbering starts at 1, so default(BarcodeType), which is 0, matches no member.
		/// </summary>
		Aztec = 1,
		Code128 = 2,
		Code39 = 3,
		Code93 = 4,
		EAN13 = 5,
		EAN8 = 6,
		PDF417 = 7,
		QR = 8,
		UPCE = 9
	}
}
