/// <summary>
/// Holder of one row of the item list. Numbers are explicitly
/// zeroed and strings stay null until set.
/// </summary>
internal class MappedRecord
{
		int _articleID = 0;
		int _articleIDByCustomerID = 0;
		string _code;
		short _articleType = 0;
		string _secondLabel;
		int _thirdNumber = 0;
		int _fourthNumber = 0;
		int _fifthNumber = 0;
		string _thirdLabel;
		string _fourthLabel;
		string _fifthLabel;
		string _sixthLabel;
		string _seventhLabel;
		string _eighthLabel;
		string _ninthLabel;
		string _tenthLabel;
		string _eleventhLabel;
		string _twelfthLabel;
		string _thirteenthLabel;
		string _fourteenthLabel;
		int _nodeColorMode = 0;

		public int ArticleId
		{
				get { return this._articleID; }
				set { this._articleID = value; }
		}

		public int CustomerArticleId
		{
				get { return this._articleIDByCustomerID; }
				set { this._articleIDByCustomerID = value; }
		}

		/// <summary>
		/// Code is backed by _code and SecondLabel by _secondLabel.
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
		/// ArticleType is a short, so int values need a cast and must fit its range.
		/// </summary>
		public short ArticleType
		{
				get { return this._articleType; }
				set { this._articleType = value; }
		}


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

		public int ThirdNumber
		{
				get { return this._thirdNumber; }
				set { this._thirdNumber = value; }
		}

		public int FourthNumber
		{
				get { return this._fourthNumber; }
				set { this._fourthNumber = value; }
		}

		public int FifthNumber
		{
				get { return this._fifthNumber; }
				set { this._fifthNumber = value; }
		}

		/// <summary>
		/// ThirdLabel and FourthLabel map to _thirdLabel and _fourthLabel.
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

		/// <summary>
		/// FifthLabel through NinthLabel map to _fifthLabel, _sixthLabel, _seventhLabel,
		/// _eighthLabel and _ninthLabel in that order.
		/// </summary>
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

		/// <summary>
		/// TenthLabel holds its value as a string, while ThirdNumber is an int, so the
		/// two are not interchangeable.
		/// </summary>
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

		/// <summary>
		/// EleventhLabel and TwelfthLabel map to _eleventhLabel and _twelfthLabel.
		/// </summary>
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

		public string FourteenthLabel
		{
				get
				{
						return this._fourteenthLabel;
				}
				set
				{
						this._fourteenthLabel = value;
				}
		}

		/// <summary>
		/// NodeColorMode is an int backed by _nodeColorMode.
		/// </summary>
		public int NodeColorMode
		{
				get
				{
						return this._nodeColorMode;
				}
				set
				{
						this._nodeColorMode = value;
				}
		}
}
