/// <summary>
/// One row of a unit's code list: the code, its description and the line under them.
/// </summary>
class CodeListItem
{
	public string a { get; set; }
	public string b { get; set; }
	public string c { get; set; }
}
