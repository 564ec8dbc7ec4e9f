namespace Commands
{
    public class AirlineSounds : AirlineBase
    {
        #region Constructors
        /// <summary>
        /// Constructs object
        /// </summary>
        /// <param name="id">ID of the object</param>
        /// <param name="airlineCode">Name of the object</param>
        /// <param name="version">Version of the object</param>
        /// <param name="airlineID">ID of the object's owner</param>
        public AirlineSounds(int id, string airlineCode, int version, int airlineID) : base(id, airlineCode, version, airlineID) { }
        #endregion
        #region Constructors
        /// <summary>
        /// A blank object with zero IDs and an empty code.
        /// </summary>
        public AirlineSounds() : base(0, "", 0, 0) { }
        #endregion
    }
}
