/*
 * Models one checkbox in a filter list: a name, a selected flag and a visible flag, each raising
 * change notifications. A WPF Visibility is derived from the visible flag. A nested comparer
 * treats two choices as equal when their names match.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
	/// <summary>
	/// A simple choice (check box) in a filter
	/// </summary>
	public class FilterChoice : BaseNotifyableObject
	{
		#region Public Members
		private bool _isSelected;
		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged(nameof(IsSelected));
				}
			}
		}

		private string _itemName;
		public string ItemName
		{
			get => _itemName;
			set
			{
				if (_itemName != value)
				{
					_itemName = value;
					OnPropertyChanged(nameof(ItemName));
				}
			}
		}

		private bool _isVisible;
		public bool IsVisible
		{
			get => _isVisible;
			set
			{
				if (_isVisible != value)
				{
					_isVisible = value;

					// Visibility is computed from _isVisible, so both names are raised for
					// bindings to refresh.
					OnPropertiesChanged(nameof(IsVisible));
					OnPropertiesChanged(nameof(Visibility));
				}
			}
		}

		public Visibility Visibility => !_isVisible ? Visibility.Collapsed : Visibility.Visible;
		#endregion

		#region Con(structors|destructor)
		/// <summary>
		/// New choices start visible and selected.
		/// </summary>
		public FilterChoice()
		{
			_isVisible = true;
			_isSelected = true;
		}

		/// <summary>
		/// Copies the backing fields directly, so no change notifications are raised for the new
		/// instance.
		/// </summary>
		public FilterChoice(FilterChoice fc)
		{
			_isVisible = fc._isVisible;
			_isSelected = fc._isSelected;
			_itemName = fc._itemName;
		}
		#endregion

		#region Private Classes
		/// <summary>
		/// Compares ItemName with ordinal, case-sensitive string equality. ItemName must be
		/// non-null on x and on the object that is hashed.
		/// </summary>
		public class FilterChoiceEquatable : IEqualityComparer<FilterChoice>
		{
			public bool Equals(FilterChoice x, FilterChoice y)
			{
				return x.ItemName.Equals(y.ItemName);
			}

			public int GetHashCode(FilterChoice obj)
			{
				return obj.ItemName.GetHashCode();
			}
		}
		#endregion
	}
}
