using System.Net.Sockets;

namespace Commands
{
    public class LiveryDescription : NamedItem<int>
    {
        /// <summary>
        /// A plain ID and name pair used in livery lists.
        /// </summary>
        public LiveryDescription(int id, string name) : base(id, name)
        {
        }
    }
}
