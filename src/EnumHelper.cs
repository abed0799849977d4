/*
 * Parses an enum member name into the typed value, for example "Blog" to ProjectType.Blog.
 */
using System;

namespace ProjectRequestTest.Core
{
    public static class EnumHelper<T> where T : struct
    {
        public static T Parse(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
