// Stand-in for the id checker library (SEFNOIdChecker.IDChecker).
// Its own format rule: an id is groups of letters and digits joined by single '-', at least two
// groups and at least 16 characters in all, e.g. "A1B2-C3D4-E5F6-0718". Every well-formed id is an
// activation id; free-tool ids are those whose first group is "FREE" (e.g. "FREE-0001-0002-0003").
namespace SEFNOIdChecker
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Checks the format of activation ids.
    /// </summary>
    public static class IDChecker
    {
        /// <summary>
        /// Bit set in the result of idValid for an activation id.
        /// </summary>
        private const int ActivationBit = 1;

        /// <summary>
        /// Shortest id accepted.
        /// </summary>
        private const int MinLength = 16;

        /// <summary>
        /// Checks an id against the format rule.
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns>0 for an invalid id, otherwise its kind bits</returns>
        public static int idValid(string id)
        {
            return id != null && id.Length >= MinLength && Regex.IsMatch(id, "^[A-Za-z0-9]+(-[A-Za-z0-9]+)+$") ? ActivationBit : 0;
        }

        /// <summary>
        /// Gets the bit idValid sets for an activation id.
        /// </summary>
        public static int GetActivation()
        {
            return ActivationBit;
        }
    }
}
