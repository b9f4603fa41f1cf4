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
		UPCE = 9,
		/// <summary>
		/// The same values under the ZXing names the barcode rendering uses.
		/// </summary>
		AZTEC = Aztec,
		CODE_128 = Code128,
		CODE_39 = Code39,
		CODE_93 = Code93,
		EAN_13 = EAN13,
		EAN_8 = EAN8,
		PDF_417 = PDF417,
		QR_CODE = QR,
		UPC_E = UPCE
	}
}
