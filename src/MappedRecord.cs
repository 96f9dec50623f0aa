/// <summary>
/// Holder in which each label property maps to a differently named field. Numbers are explicitly
/// zeroed and strings stay null until set.
/// </summary>
internal class MappedRecord
{
		int _articleID = 0;
		int _articleIDByCustomerID = 0;
		string _articleCode;
		short _articleType = 0;
		string _articleStatus;
		int _locationID = 0;
		int _spcid = 0;
		int _partID = 0;
		string _partName;
		string _partNameEn;
		string _lot;
		string _nonInventory;
		string _size;
		string _modelCode;
		string _partNumber;
		string _currentUsageLocationID;
		string _unit;
		string _addrCode;
		string _thirteenthLabel;
		string _fourteenthLabel;
		int _isNodeUsingColor = 0;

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
		/// Code is backed by _articleCode and SecondLabel by _articleStatus.
		/// </summary>
		public string Code
		{
				get
				{
						return this._articleCode;
				}
				set
				{
						this._articleCode = value;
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
						return this._articleStatus;
				}
				set
				{
						this._articleStatus = value;
				}
		}

		public int ThirdNumber
		{
				get { return this._locationID; }
				set { this._locationID = value; }
		}

		public int FourthNumber
		{
				get { return this._spcid; }
				set { this._spcid = value; }
		}

		public int FifthNumber
		{
				get { return this._partID; }
				set { this._partID = value; }
		}

		/// <summary>
		/// ThirdLabel and FourthLabel map to _partName and _partNameEn.
		/// </summary>
		public string ThirdLabel
		{
				get
				{
						return this._partName;
				}
				set
				{
						this._partName = value;
				}
		}

		public string FourthLabel
		{
				get
				{
						return this._partNameEn;
				}
				set
				{
						this._partNameEn = value;
				}
		}

		/// <summary>
		/// FifthLabel through NinthLabel map to _lot, _nonInventory, _size, _modelCode and
		/// _partNumber in that order.
		/// </summary>
		public string FifthLabel
		{
				get
				{
						return this._lot;
				}
				set
				{
						this._lot = value;
				}
		}

		public string SixthLabel
		{
				get
				{
						return this._nonInventory;
				}
				set
				{
						this._nonInventory = value;
				}
		}

		public string SeventhLabel
		{
				get
				{
						return this._size;
				}
				set
				{
						this._size = value;
				}
		}

		public string EighthLabel
		{
				get
				{
						return this._modelCode;
				}
				set
				{
						this._modelCode = value;
				}
		}

		public string NinthLabel
		{
				get
				{
						return this._partNumber;
				}
				set
				{
						this._partNumber = value;
				}
		}

		/// <summary>
		/// TenthLabel holds _currentUsageLocationID as a string, while ThirdNumber is an int, so the
		/// two are not interchangeable.
		/// </summary>
		public string TenthLabel
		{
				get
				{
						return this._currentUsageLocationID;
				}
				set
				{
						this._currentUsageLocationID = value;
				}
		}

		/// <summary>
		/// EleventhLabel and TwelfthLabel map to _unit and _addrCode.
		/// </summary>
		public string EleventhLabel
		{
				get
				{
						return this._unit;
				}
				set
				{
						this._unit = value;
				}
		}

		public string TwelfthLabel
		{
				get
				{
						return this._addrCode;
				}
				set
				{
						this._addrCode = value;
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
		/// NodeColorMode is an int backed by _isNodeUsingColor, the same as ShortRecord's FourthNumber.
		/// </summary>
		public int NodeColorMode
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
}
