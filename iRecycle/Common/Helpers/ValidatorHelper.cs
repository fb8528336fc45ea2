using System.Text.RegularExpressions;

namespace iRecycle.Common.Helpers
{
    public static class ValidatorHelper
    {
        /// <summary>
        /// True for one '@' between a name and a domain with a dot, e.g. "ana@mail.com".
        /// </summary>
        public static bool ValidateEmailFormat(string email)
        {
            return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
        }
    }
}
