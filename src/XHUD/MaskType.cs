/*
 * Names two mask values; Clear is 0, so default(MaskType) is Clear.
 */
using Android.Graphics;

using AndroidHUD;

using Java.Lang;

namespace XHUD
{
	public enum MaskType
	{
		/// <summary>
		/// Casting numbers between this and AndroidHUD.MaskType doesn't keep names: Clear is 0 here
		/// but 2 there.
		/// </summary>
		Clear = 0,
		Black = 1,
	}
}
