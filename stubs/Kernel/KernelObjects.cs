// Stand-in for the Windows kernel's named Mutex and EventWaitHandle, which under Mono do not
// cross processes. The launcher's single-instance mutex becomes an exclusive lock (flock) on a
// file in the temporary folder, held as long as the process lives; a named event owned by the
// running launcher is set from another process through a signal file that the owner watches.
// Both take the place of System.Threading's types inside namespace IxreLio.
using System.Runtime.InteropServices;

namespace IxreLio
{
    public sealed class Mutex
    {
        const int _O_RDWR_CREAT = 0x42;
        const int _LOCK_EX_NB = 2 | 4;

        [DllImport("libc", SetLastError = true)]
        static extern int open(string path, int flags, int mode);

        [DllImport("libc", SetLastError = true)]
        static extern int flock(int fd, int operation);

        readonly int m_fd;
        bool m_owned;

        public Mutex(bool initiallyOwned, string name)
        {
            m_fd = open(Path.Combine(Path.GetTempPath(), name + ".lock"), _O_RDWR_CREAT, 420);
            m_owned = initiallyOwned && TryLock();
        }

        private bool TryLock()
        {
            return m_fd >= 0 && flock(m_fd, _LOCK_EX_NB) == 0;
        }

        public bool WaitOne(TimeSpan timeout, bool exitContext)
        {
            DateTime until = DateTime.Now + timeout;
            while (!m_owned && !(m_owned = TryLock()) && DateTime.Now < until)
                Thread.Sleep(50);
            return m_owned;
        }
    }

    public class EventWaitHandle : System.Threading.EventWaitHandle
    {
        private readonly string m_signal;
        private readonly string m_owner;
        private readonly bool m_isOwner;
        private volatile bool m_closed;

        public EventWaitHandle(bool initialState, EventResetMode mode, string name) : this(initialState, mode, name, true)
        {
        }

        private EventWaitHandle(bool initialState, EventResetMode mode, string name, bool owner) : base(initialState, mode)
        {
            m_signal = Path.Combine(Path.GetTempPath(), name + ".signal");
            m_owner = Path.Combine(Path.GetTempPath(), name + ".owner");
            m_isOwner = owner;
            if (!owner)
                return;
            File.Delete(m_signal);
            File.WriteAllText(m_owner, "");
            new Thread(Watch) { IsBackground = true }.Start();
        }

        public static new EventWaitHandle OpenExisting(string name)
        {
            if (!File.Exists(Path.Combine(Path.GetTempPath(), name + ".owner")))
                throw new WaitHandleCannotBeOpenedException(name);
            return new EventWaitHandle(false, EventResetMode.AutoReset, name, false);
        }

        public new bool Set()
        {
            if (m_isOwner)
                return base.Set();
            File.WriteAllText(m_signal, "");
            return true;
        }

        private void Watch()
        {
            while (!m_closed)
            {
                if (File.Exists(m_signal))
                {
                    try
                    {
                        File.Delete(m_signal);
                    }
                    catch (Exception)
                    {
                    }
                    base.Set();
                }
                Thread.Sleep(100);
            }
        }

        protected override void Dispose(bool explicitDisposing)
        {
            m_closed = true;
            if (m_isOwner)
                File.Delete(m_owner);
            base.Dispose(explicitDisposing);
        }
    }
}
