/// <summary>
/// Holder whose public names differ from their backing fields. Every field starts at its type
/// default: null for strings and zero for numbers.
/// </summary>
internal class ShortRecord
{
		int _locationID;
		string _locationName;
		short _jenisID;
		string _jenisSQL;
		int _spbMatchLocationID;
		string _locationType;
		string _statusLocation;
		string _locGroup;
		string _locCode;
		string _serviceControl;
		string _afterImage;
		string _scanLocation;
		string _tenthLabel;

		int _matchCondition;
		int _isNodeUsingColor;
		int _fifthNumber;
		string _eleventhLabel;
		string _twelfthLabel;
		string _thirteenthLabel;

		public int LocationId
		{
				get
				{
						return this._locationID;
				}
				set
				{
						this._locationID = value;
				}
		}
		/// <summary>
		/// Code reads and writes _locationName, not a code field.
		/// </summary>
		public string Code
		{
				get
				{
						return this._locationName;
				}
				set
				{
						this._locationName = value;
				}
		}
		/// <summary>
		/// TypeId is a short, so a value assigned from an int must fit in -32768 to 32767 or be
		/// cast.
		/// </summary>
		public short TypeId
		{
				get
				{
						return this._jenisID;
				}
				set
				{
						this._jenisID = value;
				}
		}
		/// <summary>
		/// SecondLabel is backed by _jenisSQL.
		/// </summary>
		public string SecondLabel
		{
				get
				{
						return this._jenisSQL;
				}
				set
				{
						this._jenisSQL = value;
				}
		}
		public int MatchLocationId
		{
				get
				{
						return this._spbMatchLocationID;
				}
				set
				{
						this._spbMatchLocationID = value;
				}
		}
		/// <summary>
		/// ThirdLabel through SixthLabel map to _locationType, _statusLocation, _locGroup and
		/// _locCode in that order.
		/// </summary>
		public string ThirdLabel
		{
				get
				{
						return this._locationType;
				}
				set
				{
						this._locationType = value;
				}
		}
		public string FourthLabel
		{
				get
				{
						return this._statusLocation;
				}
				set
				{
						this._statusLocation = value;
				}
		}
		public string FifthLabel
		{
				get
				{
						return this._locGroup;
				}
				set
				{
						this._locGroup = value;
				}
		}
		public string SixthLabel
		{
				get
				{
						return this._locCode;
				}
				set
				{
						this._locCode = value;
				}
		}
		/// <summary>
		/// SeventhLabel, EighthLabel and NinthLabel map to _serviceControl, _afterImage and
		/// _scanLocation.
		/// </summary>
		public string SeventhLabel
		{
				get
				{
						return this._serviceControl;
				}
				set
				{
						this._serviceControl = value;
				}
		}
		public string EighthLabel
		{
				get
				{
						return this._afterImage;
				}
				set
				{
						this._afterImage = value;
				}
		}
		public string NinthLabel
		{
				get
				{
						return this._scanLocation;
				}
				set
				{
						this._scanLocation = value;
				}
		}
		public string TenthLabel
		{
				get
				{
						return this._tenthLabel;
				}
				set
				{
						this._tenthLabel = value;
				}
		}
		public int ThirdNumber
		{
				get
				{
						return this._matchCondition;
				}
				set
				{
						this._matchCondition = value;
				}
		}
		/// <summary>
		/// FourthNumber is stored as an int backed by _isNodeUsingColor, so callers pass numbers
		/// rather than a bool.
		/// </summary>
		public int FourthNumber
		{
				get
				{
						return this._isNodeUsingColor;
				}
				set
				{
						this._isNodeUsingColor = value;
				}
		}
		public int FifthNumber
		{
				get
				{
						return this._fifthNumber;
				}
				set
				{
						this._fifthNumber = value;
				}
		}
		public string EleventhLabel
		{
				get
				{
						return this._eleventhLabel;
				}
				set
				{
						this._eleventhLabel = value;
				}
		}
		public string TwelfthLabel
		{
				get
				{
						return this._twelfthLabel;
				}
				set
				{
						this._twelfthLabel = value;
				}
		}
		public string ThirteenthLabel
		{
				get
				{
						return this._thirteenthLabel;
				}
				set
				{
						this._thirteenthLabel = value;
				}
		}
}
