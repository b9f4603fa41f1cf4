// The device's IBarcodeService (the app's platform service, missing from the project): ZXing.Net
// renders the code as SVG text.
using System.IO;
using System.Text;
using DalviDex.Cross.Extensions;
using DalviDex.Logic.Contracts.Services;
using DalviDex.Logic.Enumerations;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

[assembly: Dependency(typeof(DalviDex.Phone.Services.BarcodeService))]
namespace DalviDex.Phone.Services
{
    public class BarcodeService : IBarcodeService
    {
        public Stream ConvertImageStream(string text, int width = 300, int height = 130, BarcodeType barcodeType = BarcodeType.Code128)
        {
            var writer = new BarcodeWriterSvg
            {
                Format = barcodeType.ToBarcodeType(),
                Options = new EncodingOptions { Width = width, Height = height, Margin = 0 }
            };
            var svg = Encoding.UTF8.GetBytes(writer.Write(text).Content);
            Android.Host.Screen.Report("código de barras " + writer.Format + " \"" + text + "\" (svg, " + svg.Length + " bytes)");
            return new MemoryStream(svg);
        }
    }
}
