namespace ProjectRequestTest.Core.Enums
{
    /// <summary>
    /// Type of the project 
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// Saved and loaded by member name, so renaming a member stops older rows from loading.
        /// </summary>
        Custom = 0,
        Animals,
        Automotive,
        Blog,
        Constructing,
        Finance,
        Insurance,
        Medicine,
        Social,
        Shopping
    }
}
