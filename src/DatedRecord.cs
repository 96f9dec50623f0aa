using System;

using Android.Content;
using AndroidX.LocalBroadcastManager.Content;

/// <summary>
/// Scan holder. The DateTime fields default to DateTime.MinValue when never set, so a check for
/// "unset" has to compare against that value.
/// </summary>
internal class DatedRecord
{
		private string _ScannedValue;
		private int _ScannedCateForm;
		private DateTime _ScannedDateTime;
		private string _ScannedLatitude;
		private string _ScannedLongitude;
		private string _ScannedBatteryLevel;
		private bool _IsCharging;
		private string _ScannedAccuracy;
		private DateTime _ScannedAccuracyTimeStamp;

		public string ScannedValue
		{
				get
				{
						return this._ScannedValue;
				}
				set
				{
						this._ScannedValue = value;
				}
		}

		public int FormType
		{
				get
				{
						return this._ScannedCateForm;
				}
				set
				{
						this._ScannedCateForm = value;
				}
		}

		public DateTime CreatedAt
		{
				get
				{
						return this._ScannedDateTime;
				}
				set
				{
						this._ScannedDateTime = value;
				}
		}

		/// <summary>
		/// Owner is backed by _ScannedLatitude and stored as text.
		/// </summary>
		public string Owner
		{
				get
				{
						return this._ScannedLatitude;
				}
				set
				{
						this._ScannedLatitude = value;
				}
		}

		/// <summary>
		/// Category is backed by _ScannedLongitude and stored as text.
		/// </summary>
		public string Category
		{
				get
				{
						return this._ScannedLongitude;
				}
				set
				{
						this._ScannedLongitude = value;
				}
		}

		/// <summary>
		/// Summary is backed by _ScannedBatteryLevel as a string.
		/// </summary>
		public string Summary
		{
				get
				{
						return this._ScannedBatteryLevel;
				}
				set
				{
						this._ScannedBatteryLevel = value;
				}
		}

		public bool IsCharging
		{
				get
				{
						return this._IsCharging;
				}
				set
				{
						this._IsCharging = value;
				}
		}

		/// <summary>
		/// Remarks is backed by _ScannedAccuracy as a string.
		/// </summary>
		public string Remarks
		{
				get
				{
						return this._ScannedAccuracy;
				}
				set
				{
						this._ScannedAccuracy = value;
				}
		}

		public DateTime AccuracyTimeStamp
		{
				get
				{
						return this._ScannedAccuracyTimeStamp;
				}
				set
				{
						this._ScannedAccuracyTimeStamp = value;
				}
		}
}
