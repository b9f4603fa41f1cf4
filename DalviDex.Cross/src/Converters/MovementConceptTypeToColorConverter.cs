/*
 * Picks a text colour for a transaction row from its point values, falling back to the
 * application's shared font colour.
 */
using System;
using DalviDex.Logic.ViewModels.Domain;
using Xamarin.Forms;

namespace DalviDex.Cross.Converters
{
    public class MovementConceptTypeToColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a TransactionViewModel fails the cast, and null fails on the
            // Points read.
            TransactionViewModel item = (TransactionViewModel)value;

            // Negative points are checked first, so a row with Points -5 and ExtraPoints 3 is red,
            // not green.
            if (item.Points < 0)
            {
                return Color.Red;
            }
            else if (item.ExtraPoints > 0)
            {
                return Color.Green;
            }
            else
            {
                // The cast needs the GeneralFontColor resource to hold a Color.
                return (Color)Application.Current.Resources["GeneralFontColor"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
