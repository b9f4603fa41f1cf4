/*
 * An Image that carries two extra bindable values, a colour and a URL string. This class only
 * stores them; it does not set the image source from either value itself.
 */
using System;
using Xamarin.Forms;

namespace DalviDex.Cross.Controls
{
	public class ExtendedImage : Image
	{
		public ExtendedImage()
		{
		}

		public static readonly BindableProperty ImageColorProperty =
			BindableProperty.Create(nameof(ImageColor), typeof(Color), typeof(ExtendedImage), new Color(),
									BindingMode.TwoWay, null, null, null, null, null);

		public Color ImageColor
		{
			get { return (Color)GetValue(ImageColorProperty); }
			set { SetValue(ImageColorProperty, value); }
		}

		/// <summary>
		/// Null by default, so there is no URL until a value is set or bound.
		/// </summary>
		public static readonly BindableProperty ImageUrlProperty =
			BindableProperty.Create(nameof(ImageUrl), typeof(String), typeof(ExtendedImage), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public string ImageUrl
		{
			get { return (string)GetValue(ImageUrlProperty); }
			set { SetValue(ImageUrlProperty, value); }
		}
	}
}
