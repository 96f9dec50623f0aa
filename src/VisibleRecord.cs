using System;

using Android.Content;
using AndroidX.LocalBroadcastManager.Content;

/// <summary>
/// Message entry. IsIstifMessaggioNull starts false and CreatedTime is DateTime.MinValue until assigned.
/// </summary>
internal class VisibleRecord
{
	int _palmareOperazione = 0;
	string _dataOraMessaggio;
	string _description;
	string _shortMessage;
	string _message;
	bool _isIstifMessaggioNull = false;
	DateTime _createdTime;
	public int PalmareOperazione
	{
		get
		{
			return this._palmareOperazione;
		}
		set
		{
			this._palmareOperazione = value;
		}
	}

	/// <summary>
	/// DataOraMessaggio holds the date and time as one display string.
	/// </summary>
	public string DataOraMessaggio
	{
		get
		{
			return this._dataOraMessaggio;
		}
		set
		{
			this._dataOraMessaggio = value;
		}
	}

	public string Description
	{
		get
		{
			return this._description;
		}
		set
		{
			this._description = value;
		}
	}

	/// <summary>
	/// ShortMessage is the message as shortened for the list, stored as text.
	/// </summary>
	public string ShortMessage
	{
		get
		{
			return this._shortMessage;
		}
		set
		{
			this._shortMessage = value;
		}
	}

	/// <summary>
	/// Message keeps the whole message.
	/// </summary>
	public string Message
	{
		get
		{
			return _message;
		}
		set
		{
			_message = value;
		}
	}

	public bool IsIstifMessaggioNull
	{
		get
		{
			return this._isIstifMessaggioNull;
		}
		set
		{
			this._isIstifMessaggioNull = value;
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
