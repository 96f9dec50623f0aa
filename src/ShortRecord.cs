/// <summary>
/// Holder of one row of the location list. Every field starts at its type
/// default: null for strings and zero for numbers.
/// </summary>
internal class ShortRecord
{
		int _locationID;
		string _code;
		short _typeID;
		string _secondLabel;
		int _matchLocationID;
		string _thirdLabel;
		string _fourthLabel;
		string _fifthLabel;
		string _sixthLabel;
		string _seventhLabel;
		string _eighthLabel;
		string _ninthLabel;
		string _tenthLabel;

		int _thirdNumber;
		int _fourthNumber;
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
		/// Code is backed by _code.
		/// </summary>
		public string Code
		{
				get
				{
						return this._code;
				}
				set
				{
						this._code = value;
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
						return this._typeID;
				}
				set
				{
						this._typeID = value;
				}
		}
		/// <summary>
		/// SecondLabel is backed by _secondLabel.
		/// </summary>
		public string SecondLabel
		{
				get
				{
						return this._secondLabel;
				}
				set
				{
						this._secondLabel = value;
				}
		}
		public int MatchLocationId
		{
				get
				{
						return this._matchLocationID;
				}
				set
				{
						this._matchLocationID = value;
				}
		}
		/// <summary>
		/// ThirdLabel through SixthLabel map to _thirdLabel, _fourthLabel, _fifthLabel and
		/// _sixthLabel in that order.
		/// </summary>
		public string ThirdLabel
		{
				get
				{
						return this._thirdLabel;
				}
				set
				{
						this._thirdLabel = value;
				}
		}
		public string FourthLabel
		{
				get
				{
						return this._fourthLabel;
				}
				set
				{
						this._fourthLabel = value;
				}
		}
		public string FifthLabel
		{
				get
				{
						return this._fifthLabel;
				}
				set
				{
						this._fifthLabel = value;
				}
		}
		public string SixthLabel
		{
				get
				{
						return this._sixthLabel;
				}
				set
				{
						this._sixthLabel = value;
				}
		}
		/// <summary>
		/// SeventhLabel, EighthLabel and NinthLabel map to _seventhLabel, _eighthLabel and
		/// _ninthLabel.
		/// </summary>
		public string SeventhLabel
		{
				get
				{
						return this._seventhLabel;
				}
				set
				{
						this._seventhLabel = value;
				}
		}
		public string EighthLabel
		{
				get
				{
						return this._eighthLabel;
				}
				set
				{
						this._eighthLabel = value;
				}
		}
		public string NinthLabel
		{
				get
				{
						return this._ninthLabel;
				}
				set
				{
						this._ninthLabel = value;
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
						return this._thirdNumber;
				}
				set
				{
						this._thirdNumber = value;
				}
		}
		/// <summary>
		/// FourthNumber is stored as an int backed by _fourthNumber, so callers pass numbers
		/// rather than a bool.
		/// </summary>
		public int FourthNumber
		{
				get
				{
						return this._fourthNumber;
				}
				set
				{
						this._fourthNumber = value;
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
