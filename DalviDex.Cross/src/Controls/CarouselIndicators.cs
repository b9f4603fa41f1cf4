/*
 * Draws one indicator per item in a horizontal row and marks the one at Position as selected. Each
 * indicator is a small grid holding two views, one made from the selected template and one from
 * the unselected template, in the same auto-height row; only one of them is visible, and the
 * grid's ClassId records which. Setting ItemsSource clears the row and rebuilds it with the first
 * indicator selected. Changing Position then only switches visibility on the indicators that
 * already exist. Both templates must be set before the items arrive, because building an indicator
 * creates content from each of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DalviDex.Cross.Controls
{
	public class CarouselIndicators : Grid
	{
		/// <summary>
		/// The only child added to this grid; indicators are placed here and never directly in the
		/// outer grid.
		/// </summary>
		private readonly StackLayout indicators = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.CenterAndExpand
		};

		public CarouselIndicators() : base()
		{
			HorizontalOptions = LayoutOptions.CenterAndExpand;
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			Children.Add(indicators);
		}

		/// <summary>
		/// Registered as a property-changing callback, so Init runs with the incoming value before
		/// the new Position is stored.
		/// </summary>
		public static readonly BindableProperty PositionProperty =
			BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselIndicators), 0,
									BindingMode.OneWay, null, null, PositionChanging, null, null);

		public DataTemplate SelectedIndicatorTemplate
		{
			get { return (DataTemplate)GetValue(SelectedIndicatorTemplateProperty); }
			set { SetValue(SelectedIndicatorTemplateProperty, value); }
		}

		public DataTemplate UnselectedIndicatorTemplate
		{
			get { return (DataTemplate)GetValue(UnselectedIndicatorTemplateProperty); }
			set { SetValue(UnselectedIndicatorTemplateProperty, value); }
		}

		public enum State
		{
			Selected,
			Unselected
		}

		public static readonly BindableProperty IndicatorWidthProperty =
			BindableProperty.Create(nameof(IndicatorWidth), typeof(Double), typeof(CarouselIndicators), 0D,
									BindingMode.TwoWay, null, null, null, null, null);

		public double IndicatorWidth
		{
			get { return (double)GetValue(IndicatorWidthProperty); }
			set { SetValue(IndicatorWidthProperty, value); }
		}


		public static readonly BindableProperty IndicatorHeightProperty =
			BindableProperty.Create(nameof(IndicatorHeight), typeof(Double), typeof(CarouselIndicators), 0D,
									BindingMode.TwoWay, null, null, null, null, null);

		public double IndicatorHeight
		{
			get { return (double)GetValue(IndicatorHeightProperty); }
			set { SetValue(IndicatorHeightProperty, value); }
		}


		public static readonly BindableProperty SelectedIndicatorTemplateProperty =
			BindableProperty.Create(nameof(SelectedIndicatorTemplate), typeof(DataTemplate), typeof(CarouselIndicators), null,
									BindingMode.TwoWay, null, null, null, null, null);

		public static readonly BindableProperty UnselectedIndicatorTemplateProperty =
			BindableProperty.Create(nameof(UnselectedIndicatorTemplate), typeof(DataTemplate), typeof(CarouselIndicators), null,
									BindingMode.TwoWay, null, null, null, null, null);


		/*** Item Source ***/

		public static readonly BindableProperty ItemsSourceProperty =
			BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselIndicators), Enumerable.Empty<object>(),
									BindingMode.TwoWay, null, ItemsChanged, null, null, null);

		public int Position
		{
			get { return (int)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		void Clear()
		{
			indicators.Children.Clear();
		}

		void Init(int position)
		{
			// Existing indicators are updated in place. Example: three indicators with the first
			// selected and position 2, so indicator 0 switches to its unselected view and
			// indicator 2 to its selected view. A position outside the range leaves every
			// indicator unselected.
			if (indicators.Children.Count > 0)
			{
				for (int i = 0; i < indicators.Children.Count; i++)
				{
					if (indicators.Children[i].ClassId == "Selected" && i != position)
					{
						indicators.Children[i].ClassId = "Unselected";

						(indicators.Children[i] as Grid).Children[0].IsVisible = false;
						(indicators.Children[i] as Grid).Children[1].IsVisible = true;
					}
					else if (indicators.Children[i].ClassId == "Unselected" && i == position)
					{
						indicators.Children[i].ClassId = "Selected";

						(indicators.Children[i] as Grid).Children[0].IsVisible = true;
						(indicators.Children[i] as Grid).Children[1].IsVisible = false;
					}
				}
			}
			else if (ItemsSource != null)
			{
				var enumerator = ItemsSource.GetEnumerator();
				int index = 0;

				// A single item gets no indicators at all, and neither does an empty source.
				if (ItemsSource.Cast<object>().Count() > 1)
				{
					while (enumerator.MoveNext())
					{
						View child_View = null;

						if (position == index)
						{
							child_View = BuildIndicator(State.Selected, index);
						}
						else
						{
							child_View = BuildIndicator(State.Unselected, index);
						}

						indicators.Children.Add(child_View);
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Children[0] is always the selected view and Children[1] the unselected one; Init relies
		/// on this order when it toggles visibility.
		/// </summary>
		View BuildIndicator(State state, int position)
		{
			var selected_View = this.SelectedIndicatorTemplate.CreateContent() as View;
			var unselected_View = this.UnselectedIndicatorTemplate.CreateContent() as View;

			var child_View = new Grid();
			child_View.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			child_View.Children.Add(selected_View);
			child_View.Children.Add(unselected_View);

			// The enum name, Selected or Unselected, becomes the ClassId string that Init compares
			// against.
			child_View.ClassId = state.ToString();

			switch (state)
			{
				case State.Selected:
					child_View.Children[0].IsVisible = true;
					child_View.Children[1].IsVisible = false;
					break;

				case State.Unselected:
					child_View.Children[0].IsVisible = false;
					child_View.Children[1].IsVisible = true;
					break;

				default:
					throw new Exception("Invalid state selected");
			}

			return child_View;
		}

		static void PositionChanging(BindableObject bindable, object oldValue, object newValue)
		{
			var indicator = bindable as CarouselIndicators;
			indicator.Init(Convert.ToInt32(newValue));
		}


		static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var indicator = bindable as CarouselIndicators;
			// The old indicators are dropped first, so Init takes its building branch rather than
			// toggling indicators from the previous source; the rebuild always selects index 0,
			// whatever Position holds.
			indicator.Clear();
			indicator.Init(0);
		}
	}
}
