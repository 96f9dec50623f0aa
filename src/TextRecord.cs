using Android.Content;
using AndroidX.LocalBroadcastManager.Content;

/// <summary>
/// Plain holder with no validation. Strings start as null, ints at zero and IsHeader at false
/// until a caller sets them.
/// </summary>
internal class TextRecord
{
		private string _firstName;
		private string _adminUsername;
		private string _adminEmail;
		private string _techTeam;
		private string _sn;
		private string _serviceControl;
		private int _taskID = 0;
		private int _jenisID = 0;
		private int _bandingan = 0;
		private string _taskNumber;
		private string _jenisPekerjaan;
		private string _staffID;
		private int _hexcolor = 0;
		private int _daterunning;
		private int _locationStatus;
		private int _txnTimes;
		private bool _allowEdit = false;

		public string FirstText
		{
				get { return this._firstName; }
				set { this._firstName = value; }
		}

		public string SecondText
		{
				get { return this._adminUsername; }
				set { this._adminUsername = value; }
		}

		public string ThirdText
		{
				get { return this._adminEmail; }
				set { this._adminEmail = value; }
		}

		public string FourthText
		{
				get { return this._techTeam; }
				set { this._techTeam = value; }
		}
		public string FifthText
		{
				get { return this._sn; }
				set { this._sn = value; }
		}
		public string SixthText
		{
				get { return this._serviceControl; }
				set { this._serviceControl = value; }
		}
		/// <summary>
		/// FirstCount reads and writes _taskID, so a lookup by field name finds it under the task
		/// ID field.
		/// </summary>
		public int FirstCount
		{
				get { return this._taskID; }
				set { this._taskID = value; }
		}

		/// <summary>
		/// SecondCount is backed by _jenisID.
		/// </summary>
		public int SecondCount
		{
				get { return this._jenisID; }
				set { this._jenisID = value; }
		}

		/// <summary>
		/// ThirdCount is backed by _bandingan.
		/// </summary>
		public int ThirdCount
		{
				get { return this._bandingan; }
				set { this._bandingan = value; }
		}

		public string TaskNumber
		{
				get
				{
						return this._taskNumber;
				}
				set
				{
						this._taskNumber = value;
				}
		}

		/// <summary>
		/// EighthText is backed by _jenisPekerjaan and NinthText by _staffID.
		/// </summary>
		public string EighthText
		{
				get
				{
						return this._jenisPekerjaan;
				}
				set
				{
						this._jenisPekerjaan = value;
				}
		}

		public string NinthText
		{
				get
				{
						return this._staffID;
				}
				set
				{
						this._staffID = value;
				}
		}

		/// <summary>
		/// FourthCount is backed by _hexcolor and keeps its zero default when never assigned.
		/// </summary>
		public int FourthCount
		{
				get { return this._hexcolor; }
				set { this._hexcolor = value; }
		}
		/// <summary>
		/// FifthCount, SixthCount and SeventhCount map to _daterunning, _locationStatus and
		/// _txnTimes in that order.
		/// </summary>
		public int FifthCount
		{
				get { return this._daterunning; }
				set { this._daterunning = value; }
		}
		public int SixthCount
		{
				get { return this._locationStatus; }
				set { this._locationStatus = value; }
		}

		public int SeventhCount
		{
				get { return this._txnTimes; }
				set { this._txnTimes = value; }
		}

		public bool IsHeader
		{
				get { return this._allowEdit; }
				set { this._allowEdit = value; }
		}
}
