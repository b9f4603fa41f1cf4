using DalviDex.Logic.Enumerations;
using ZXing;

namespace DalviDex.Cross.Extensions
{
    /// <summary>
    /// Maps the app's barcode enumeration onto the ZXing format used for rendering.
    /// </summary>
    public static class BarcodeExtensions
    {
        /// <summary>
        /// Any value without a case, including enumeration members added later, falls back to
        /// CODE_128 instead of failing, so an unsupported type still renders but in the wrong
        /// symbology.
        /// </summary>
        public static BarcodeFormat ToBarcodeType(this BarcodeType barcodeType)
        {
            switch (barcodeType)
            {
                case BarcodeType.AZTEC:
                    return BarcodeFormat.AZTEC;
                case BarcodeType.CODE_128:
                    return BarcodeFormat.CODE_128;
                case BarcodeType.CODE_39:
                    return BarcodeFormat.CODE_39;
                case BarcodeType.CODE_93:
                    return BarcodeFormat.CODE_93;
                case BarcodeType.EAN_13:
                    return BarcodeFormat.EAN_13;
                case BarcodeType.EAN_8:
                    return BarcodeFormat.EAN_8;
                case BarcodeType.PDF_417:
                    return BarcodeFormat.PDF_417;
                case BarcodeType.QR_CODE:
                    return BarcodeFormat.QR_CODE;
                case BarcodeType.UPC_E:
                    return BarcodeFormat.UPC_E;
                default:
                    return BarcodeFormat.CODE_128;
            }
        }
    }
}
