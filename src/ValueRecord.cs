/// <summary>
/// Holds five strings behind plain get/set properties with no checks; each stays null until
/// assigned.
/// </summary>
class ValueRecord
{
	string _dataAssegnazione;
	string _codiceScioperante;
	string _scioperante;
	string _istruzioni;
	string _dataCompletamento;

	/// <summary>
	/// This date is kept as a string, not a DateTime, so nothing here parses or checks its format;
	/// DataCompletamento is the same.
	/// </summary>
	public string DataAssegnazione
	{
		get
		{
			return this._dataAssegnazione;
		}
		set
		{
			this._dataAssegnazione = value;
		}
	}

	public string CodiceScioperante
	{
		get
		{
			return this._codiceScioperante;
		}
		set
		{
			this._codiceScioperante = value;
		}
	}

	public string Scioperante
	{
		get
		{
			return this._scioperante;
		}
		set
		{
			this._scioperante = value;
		}
	}

	public string Istruzioni
	{
		get
		{
			return this._istruzioni;
		}
		set
		{
			this._istruzioni = value;
		}
	}

	public string DataCompletamento
	{
		get
		{
			return this._dataCompletamento;
		}
		set
		{
			this._dataCompletamento = value;
		}
	}
}
