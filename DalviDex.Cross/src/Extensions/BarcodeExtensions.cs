/*
 * Maps the app's own barcode enumeration onto the ZXing BarcodeFormat values, so the rest of the
 * code never uses ZXing types directly.
 */
using DalviDex.Logic.Enumerations;
using ZXing;

namespace DalviDex.Cross.Extensions
{
    public static class BarcodeExtensions
    {
        /// <summary>
        /// Each listed BarcodeType maps one-to-one onto a ZXing format with a matching symbology
        /// name.
        /// </summary>
        public static BarcodeFormat ToBarcodeType(this BarcodeType barcodeType)
        {
            switch (barcodeType)
            {
                case BarcodeType.Aztec:
                    return BarcodeFormat.AZTEC;
                case BarcodeType.Code128:
                    return BarcodeFormat.CODE_128;
                case BarcodeType.Code39:
                    return BarcodeFormat.CODE_39;
                case BarcodeType.Code93:
                    return BarcodeFormat.CODE_93;
                case BarcodeType.EAN13:
                    return BarcodeFormat.EAN_13;
                case BarcodeType.EAN8:
                    return BarcodeFormat.EAN_8;
                case BarcodeType.PDF417:
                    return BarcodeFormat.PDF_417;
                case BarcodeType.QR:
                    return BarcodeFormat.QR_CODE;
                case BarcodeType.UPCE:
                    return BarcodeFormat.UPC_E;
                // Any BarcodeType value not listed above, including values added to the enum
                // later, silently becomes CODE_128 rather than throwing.
                default:
                    return BarcodeFormat.CODE_128;
            }
        }
    }
}
