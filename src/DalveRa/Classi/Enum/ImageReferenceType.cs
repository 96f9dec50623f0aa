namespace DalveRa.Classi.Enum
{
	/// <summary>
	/// How a picture's file is reached: through a content Uri (camera) or a file path (gallery).
	/// </summary>
	public enum ImageReferenceType
	{
		Uri,
		File
	}
}
