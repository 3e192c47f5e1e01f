namespace GarmeFen.Licensing.Restrictions
{
    public static class CountExtensions
    {
        /// <summary>
        /// A negative licence count stands for no limit.
        /// </summary>
        public static bool IsUnlimited(this int count)
        {
            return count < 0;
        }
    }
}
