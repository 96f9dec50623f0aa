namespace DalveRa.Droid
{
	/// <summary>
	/// One row of a title/subtitle list.
	/// </summary>
	class AccountEntry
	{
		public string Title { get; set; }

		public string Subtitle { get; set; }
	}
}
