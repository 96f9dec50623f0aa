using Android.Content;
using AndroidX.LocalBroadcastManager.Content;

/// <summary>
/// Plain holder with no validation. Strings start as null, ints at zero and IsHeader at false
/// until a caller sets them.
/// </summary>
internal class TextRecord
{
		private string _firstText;
		private string _secondText;
		private string _thirdText;
		private string _fourthText;
		private string _fifthText;
		private string _sixthText;
		private int _firstCount = 0;
		private int _secondCount = 0;
		private int _thirdCount = 0;
		private string _taskNumber;
		private string _eighthText;
		private string _ninthText;
		private int _fourthCount = 0;
		private int _fifthCount;
		private int _sixthCount;
		private int _seventhCount;
		private bool _isHeader = false;

		public string FirstText
		{
				get { return this._firstText; }
				set { this._firstText = value; }
		}

		public string SecondText
		{
				get { return this._secondText; }
				set { this._secondText = value; }
		}

		public string ThirdText
		{
				get { return this._thirdText; }
				set { this._thirdText = value; }
		}

		public string FourthText
		{
				get { return this._fourthText; }
				set { this._fourthText = value; }
		}
		public string FifthText
		{
				get { return this._fifthText; }
				set { this._fifthText = value; }
		}
		public string SixthText
		{
				get { return this._sixthText; }
				set { this._sixthText = value; }
		}
		/// <summary>
		/// FirstCount reads and writes _firstCount, which starts at zero like the other counts.
		/// </summary>
		public int FirstCount
		{
				get { return this._firstCount; }
				set { this._firstCount = value; }
		}

		/// <summary>
		/// SecondCount is backed by _secondCount.
		/// </summary>
		public int SecondCount
		{
				get { return this._secondCount; }
				set { this._secondCount = value; }
		}

		/// <summary>
		/// ThirdCount is backed by _thirdCount.
		/// </summary>
		public int ThirdCount
		{
				get { return this._thirdCount; }
				set { this._thirdCount = value; }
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
		/// EighthText is backed by _eighthText and NinthText by _ninthText.
		/// </summary>
		public string EighthText
		{
				get
				{
						return this._eighthText;
				}
				set
				{
						this._eighthText = value;
				}
		}

		public string NinthText
		{
				get
				{
						return this._ninthText;
				}
				set
				{
						this._ninthText = value;
				}
		}

		/// <summary>
		/// FourthCount is backed by _fourthCount and keeps its zero default when never assigned.
		/// </summary>
		public int FourthCount
		{
				get { return this._fourthCount; }
				set { this._fourthCount = value; }
		}
		/// <summary>
		/// FifthCount, SixthCount and SeventhCount map to _fifthCount, _sixthCount and
		/// _seventhCount in that order.
		/// </summary>
		public int FifthCount
		{
				get { return this._fifthCount; }
				set { this._fifthCount = value; }
		}
		public int SixthCount
		{
				get { return this._sixthCount; }
				set { this._sixthCount = value; }
		}

		public int SeventhCount
		{
				get { return this._seventhCount; }
				set { this._seventhCount = value; }
		}

		public bool IsHeader
		{
				get { return this._isHeader; }
				set { this._isHeader = value; }
		}
}
