/*
 * Names three mask values starting at 1, so default(MaskType) matches no member.
 */
namespace AndroidHUD
{
    public enum MaskType
    {
        None = 1,
        Clear = 2,
        Black = 3
    }
}
