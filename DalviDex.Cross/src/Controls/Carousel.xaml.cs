/*
 * Hosts a templated carousel with optional arrow buttons and indicators, and exposes its settings
 * as bindable properties that the XAML content binds to. The constructor makes the carousel itself
 * the binding context of its content, so the markup can read Position, ItemsSource, SelectedItem
 * and the templates straight from these properties. Every property is created with a two-way
 * default binding, so a consumer's binding receives changes made inside the control as well as
 * pushing its own. The arrow handlers work on the named inner element: they find the current
 * SelectedItem in that element's items and move its Position one step back or forward.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace DalviDex.Cross.Controls
{
	public partial class Carousel : ContentView
	{
		public Carousel()
		{
			InitializeComponent();

			// Without this, bindings inside the XAML would resolve against whatever context the
			// page gives the control, not against the properties declared below.
			Content.BindingContext = this;
		}

		/// <summary>
		/// Two-way by default, so when the inner element's Position changes through a binding the
		/// new index flows back to a page bound to this property.
		/// </summary>
		public static readonly BindableProperty PositionProperty =
			BindableProperty.Create(nameof(Position), typeof(int), typeof(Carousel), 0,
									BindingMode.TwoWay, null, null, null, null, null);

		public int Position
		{
			get { return (int)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}


		public static readonly BindableProperty ArrowsMarginProperty =
			BindableProperty.Create(nameof(ArrowsMargin), typeof(Thickness), typeof(Carousel), default(Thickness),
									BindingMode.TwoWay, null, null, null, null, null);

		public Thickness ArrowsMargin
		{
			get { return (Thickness)GetValue(ArrowsMarginProperty); }
			set { SetValue(ArrowsMarginProperty, value); }
		}


		public static readonly BindableProperty IndicatorsVerticalOptionsProperty =
			BindableProperty.Create(nameof(IndicatorsVerticalOptions), typeof(LayoutOptions), typeof(Carousel), LayoutOptions.End,
									BindingMode.TwoWay, null, null, null, null, null);

		public LayoutOptions IndicatorsVerticalOptions
		{
			get { return (LayoutOptions)GetValue(IndicatorsVerticalOptionsProperty); }
			set { SetValue(IndicatorsVerticalOptionsProperty, value); }
		}


		public static readonly BindableProperty ArrowsVerticalOptionsProperty =
			BindableProperty.Create(nameof(ArrowsVerticalOptions), typeof(LayoutOptions), typeof(Carousel), LayoutOptions.Center,
									BindingMode.TwoWay, null, null, null, null, null);

		public LayoutOptions ArrowsVerticalOptions
		{
			get { return (LayoutOptions)GetValue(ArrowsVerticalOptionsProperty); }
			set { SetValue(ArrowsVerticalOptionsProperty, value); }
		}


		public static readonly BindableProperty LeftImageProperty =
			BindableProperty.Create(nameof(LeftImage), typeof(string), typeof(Carousel),null,
									BindingMode.TwoWay, null, null, null, null, null);

		public string LeftImage
		{
			get { return (string)GetValue(LeftImageProperty); }
			set { SetValue(LeftImageProperty, value); }
		}


		public static readonly BindableProperty RightImageProperty =
			BindableProperty.Create(nameof(RightImage), typeof(string), typeof(Carousel), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public string RightImage
		{
			get { return (string)GetValue(RightImageProperty); }
			set { SetValue(RightImageProperty, value); }
		}


		/// <summary>
		/// Defaults to false, so arrows stay off unless a consumer turns them on.
		/// </summary>
		public static readonly BindableProperty HasArrowsProperty =
			BindableProperty.Create(nameof(HasArrows), typeof(bool), typeof(Carousel), false,
									BindingMode.TwoWay, null, null, null, null, null);

		public bool HasArrows
		{
			get { return (bool)GetValue(HasArrowsProperty); }
			set { SetValue(HasArrowsProperty, value); }
		}


		public static readonly BindableProperty IndicatorsPaddingProperty =
			BindableProperty.Create(nameof(IndicatorsPadding), typeof(Thickness), typeof(Carousel), default(Thickness),
									BindingMode.TwoWay, null, null, null, null, null);

		public Thickness IndicatorsPadding
		{
			get { return (Thickness)GetValue(IndicatorsPaddingProperty); }
			set { SetValue(IndicatorsPaddingProperty, value); }
		}


		/// <summary>
		/// Typed as object and compared by reference in the arrow handlers, so it must be the same
		/// instance that appears in the items list, not an equal copy.
		/// </summary>
		public static readonly BindableProperty SelectedItemProperty =
			BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Carousel), null,
									BindingMode.TwoWay, null, 
									null, null, null, null);

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}


		/// <summary>
		/// A non-generic IEnumerable, so the arrow handlers copy it into a list with Cast and
		/// ToList before they can index into it.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty =
			BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Carousel), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}


		public static readonly BindableProperty ItemTemplateProperty =
			BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Carousel), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}


		public static readonly BindableProperty IndicatorTemplateProperty =
			BindableProperty.Create(nameof(IndicatorTemplate), typeof(DataTemplate), typeof(Carousel), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public DataTemplate IndicatorTemplate
		{
			get { return (DataTemplate)GetValue(IndicatorTemplateProperty); }
			set { SetValue(IndicatorTemplateProperty, value); }
		}


		public static readonly BindableProperty SelectedIndicatorTemplateProperty =
			BindableProperty.Create(nameof(SelectedIndicatorTemplate), typeof(DataTemplate), typeof(Carousel), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public DataTemplate SelectedIndicatorTemplate
		{
			get { return (DataTemplate)GetValue(SelectedIndicatorTemplateProperty); }
			set { SetValue(SelectedIndicatorTemplateProperty, value); }
		}

		void LeftArrowTapped(object sender, EventArgs e)
		{
			// Needs the inner element's ItemsSource to be set, since Cast walks the sequence to
			// copy it.
			var listItems = carousel.ItemsSource.Cast<object>().ToList();
			// Objects are compared by reference here; on an empty list FirstOrDefault gives null,
			// so with no items and a null SelectedItem nothing moves.
			if(listItems.FirstOrDefault() != this.SelectedItem)
			{
				var index = listItems.IndexOf(this.SelectedItem);
				// Example: items A, B, C with B selected gives index 1, so Position becomes 0;
				// with A selected the check above stops the move.
				carousel.Position = index - 1;
			}
		}

		void RigthArrowTapped(object sender, EventArgs e)
		{
			var listItems = carousel.ItemsSource.Cast<object>().ToList();
			// Mirror of the left arrow: nothing happens when the selected item is already the last
			// one.
			if (listItems.LastOrDefault() != this.SelectedItem)
			{
				var index = listItems.IndexOf(this.SelectedItem);
				// Example: items A, B, C with B selected gives index 1, so Position becomes 2.
				carousel.Position = index + 1;
			}
		}
	}
}
