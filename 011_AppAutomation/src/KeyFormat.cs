/*
 * Secret formats passed to OtpHelper.IsValidSecret, chosen per login page type.
 */
namespace AppAutomation
{
    internal enum KeyFormat
    {
        Padded,
        Standard,
        Extended,
        Lowercase
    }
}
