using Android.Graphics;

/// <summary>
/// One row of a photo list: the picture's key and its thumbnail.
/// </summary>
class ImageItem
{
	public string Key { get; set; }
	public Bitmap Thumbnail { get; set; }
}
