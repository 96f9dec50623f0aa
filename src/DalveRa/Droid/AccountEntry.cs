namespace DalveRa.Droid
{
	/// <summary>
	/// One row of a title/subtitle list: a is the title, b the subtitle.
	/// </summary>
	class AccountEntry
	{
		public string a { get; set; }

		public string b { get; set; }
	}
}
