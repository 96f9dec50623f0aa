// Stand-in for the Android host: file-system statistics (free space of the folder's volume).
namespace Android.OS
{
	public class StatFs : Java.Lang.Object
	{
		readonly string path;
		public StatFs(string path) { this.path = path; }
		public long AvailableBytes => new System.IO.DriveInfo(System.IO.Path.GetFullPath(path)).AvailableFreeSpace;
	}
}
