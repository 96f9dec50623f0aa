using System;

using Android.Content;
using AndroidX.LocalBroadcastManager.Content;

/// <summary>
/// Editable entry. IsEditMode starts false and CreatedTime is DateTime.MinValue until assigned.
/// </summary>
internal class VisibleRecord
{
	int _denominationCount = 0;
	string _denominationName;
	string _denominationValue;
	string _quantity;
	string _currentlyEditing;
	bool _isEditMode = false;
	DateTime _createdTime;
	public int Count
	{
		get
		{
			return this._denominationCount;
		}
		set
		{
			this._denominationCount = value;
		}
	}

	/// <summary>
	/// Alias maps to _denominationName and Description to _denominationValue.
	/// </summary>
	public string Alias
	{
		get
		{
			return this._denominationName;
		}
		set
		{
			this._denominationName = value;
		}
	}

	public string Description
	{
		get
		{
			return this._denominationValue;
		}
		set
		{
			this._denominationValue = value;
		}
	}

	/// <summary>
	/// Location is backed by _quantity as text.
	/// </summary>
	public string Location
	{
		get
		{
			return this._quantity;
		}
		set
		{
			this._quantity = value;
		}
	}

	/// <summary>
	/// Notes is backed by _currentlyEditing.
	/// </summary>
	public string Notes
	{
		get
		{
			return _currentlyEditing;
		}
		set
		{
			_currentlyEditing = value;
		}
	}

	public bool IsEditMode
	{
		get
		{
			return this._isEditMode;
		}
		set
		{
			this._isEditMode = value;
		}
	}
	public DateTime CreatedTime
	{
		get
		{
			return this._createdTime;
		}
		set
		{
			this._createdTime = value;
		}
	}
}
