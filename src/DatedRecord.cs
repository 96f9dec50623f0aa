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
		private int _PalmareCenario;
		private DateTime _CreatedAt;
		private string _Longitudine;
		private string _ShortNote;
		private string _Note;
		private bool _IsLatitudineNull;
		private string _DigitatoDa;
		private DateTime _AccuracyTimeStamp;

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

		public int PalmareCenario
		{
				get
				{
						return this._PalmareCenario;
				}
				set
				{
						this._PalmareCenario = value;
				}
		}

		public DateTime CreatedAt
		{
				get
				{
						return this._CreatedAt;
				}
				set
				{
						this._CreatedAt = value;
				}
		}

		/// <summary>
		/// Longitudine is stored as text.
		/// </summary>
		public string Longitudine
		{
				get
				{
						return this._Longitudine;
				}
				set
				{
						this._Longitudine = value;
				}
		}

		/// <summary>
		/// ShortNote is the note as cut for the list, stored as text.
		/// </summary>
		public string ShortNote
		{
				get
				{
						return this._ShortNote;
				}
				set
				{
						this._ShortNote = value;
				}
		}

		/// <summary>
		/// Note keeps the whole note as a string.
		/// </summary>
		public string Note
		{
				get
				{
						return this._Note;
				}
				set
				{
						this._Note = value;
				}
		}

		public bool IsLatitudineNull
		{
				get
				{
						return this._IsLatitudineNull;
				}
				set
				{
						this._IsLatitudineNull = value;
				}
		}

		/// <summary>
		/// DigitatoDa is stored as a string.
		/// </summary>
		public string DigitatoDa
		{
				get
				{
						return this._DigitatoDa;
				}
				set
				{
						this._DigitatoDa = value;
				}
		}

		public DateTime AccuracyTimeStamp
		{
				get
				{
						return this._AccuracyTimeStamp;
				}
				set
				{
						this._AccuracyTimeStamp = value;
				}
		}
}
