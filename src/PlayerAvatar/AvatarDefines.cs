/*
 * Nested gender enum for avatar footballers, where Male is 0 and Female is 1.
 */
namespace PlayerAvatar
{
    /// <summary>
    /// アバターの選手属性の定義。
    /// </summary>
    public static class AvatarDefines
    {
        /// <summary>選手の性別。</summary>
        public enum FootballerGender
        {
            Male,
            Female,
        }
    }
}
