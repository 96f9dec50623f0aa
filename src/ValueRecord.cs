/// <summary>
/// Five string slots with no defaults, so each returns null until it is assigned. The class has no
/// access modifier and is therefore internal.
/// </summary>
class ValueRecord
{
	string _firstValue;
	string _secondValue;
	string _thirdValue;
	string _fourthValue;
	string _fifthValue;

	public string FirstValue
	{
		get
		{
			return this._firstValue;
		}
		set
		{
			this._firstValue = value;
		}
	}

	public string SecondValue
	{
		get
		{
			return this._secondValue;
		}
		set
		{
			this._secondValue = value;
		}
	}

	public string ThirdValue
	{
		get
		{
			return this._thirdValue;
		}
		set
		{
			this._thirdValue = value;
		}
	}

	public string FourthValue
	{
		get
		{
			return this._fourthValue;
		}
		set
		{
			this._fourthValue = value;
		}
	}

	public string FifthValue
	{
		get
		{
			return this._fifthValue;
		}
		set
		{
			this._fifthValue = value;
		}
	}
}
