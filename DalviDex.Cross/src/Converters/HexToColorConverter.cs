/*
 * Converts a string code into either a Color or an image file name, depending on the converter
 * parameter. The first switch returns a colour only when the parameter is "Color"; otherwise each
 * case breaks out and the second switch returns the image name.
 */
using System;
using Xamarin.Forms;

namespace DalviDex.Cross.Converters
{
    public class HexToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           
            // Casting a non-string value or parameter throws, and a null value goes to the default
            // case. For example, value "2" with parameter "Color" gives the #778288 colour, while
            // "2" with any other parameter gives "diamante.png".
            switch((string)value)
            {
                case "1":
                    {
                        if((string)parameter == "Color")
                        return Color.FromHex("#000000");
                        break;
                    }
                case "2":
                    {
                        if ((string)parameter == "Color")
                            return Color.FromHex("#778288");
                        break;
                    }
                case "3":
                    {
                        if ((string)parameter == "Color")
                            return Color.FromHex("#8DC63F");
                        break;
                    }
                default:
                {
                        if ((string)parameter == "Color")
                            return Color.FromHex("#fe9200");
                        break;
                    }
            }
            switch((string)value)
            {
                case "1":
                    {
                        return "black.png";
                    }
                case "2":
                    {
                        return "diamante.png";
                    }
                case "3":
                    {
                        return "verde.png";
                    }
                // Codes other than "1" to "3" get an empty string when no colour was asked for.
                default:
                    {
                        return "";
                    }
            }

        }
        /// <summary>
        /// Throws on every call, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
