/*
 * Data holders for issue reports: an attached file with a name and bytes, an issue category keyed
 * by int, and a known issue keyed by Guid.
 */
namespace Commands
{
    public class IssueFile
    {
        #region Properties

        public string Name { get; set; }

        public byte[] Data { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Data defaults to null, not an empty array.
        /// </summary>
        public IssueFile(string name = "", byte[] data = null)
        {
            Name = name;
            Data = data;
        }

        #endregion
    }

    public class IssueCategory : NamedItem<int>
    {
        #region Constructors

        public IssueCategory(int id, string name) : base(id, name)
        { }

        #endregion
    }

    public class KnownIssue : NamedItem<System.Guid>
    {
        #region Constructors

        public KnownIssue(System.Guid id, string name) : base(id, name)
        { }

        #endregion
    }
}
