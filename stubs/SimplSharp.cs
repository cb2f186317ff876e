// Stand-in for the control processor's SIMPL+ runtime: the SIMPL# types that the module uses,
// backed by .NET's own wait handles and strings.
using System.Threading;

namespace Amib.Threading
{
    // The module imports this namespace and uses nothing from it; a type makes the namespace exist.
    internal static class Placeholder
    {
    }
}

namespace Crestron.SimplSharp
{
    public enum CrestronStringEncoding
    {
        eEncodingANSI
    }

    // Only constructed by the module.
    public class CCriticalSection
    {
    }

    public class CEvent
    {
        readonly AutoResetEvent handle = new AutoResetEvent(false);

        public void Close() { handle.Close(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        readonly Mutex handle = new Mutex();

        public void Close() { handle.Close(); }
        public void ReleaseMutex() { handle.ReleaseMutex(); }
        public bool WaitForMutex() { return handle.WaitOne(); }
    }

    // A string of fixed capacity: a value longer than the capacity keeps only its first characters.
    public class CrestronString
    {
        readonly int capacity;
        string value = "";

        public CrestronString(CrestronStringEncoding encoding, int capacity, object owner)
        {
            this.capacity = capacity;
        }

        public void UpdateValue(string text)
        {
            value = text.Length > capacity ? text.Substring(0, capacity) : text;
        }

        public static implicit operator string(CrestronString text) { return text.value; }

        public override string ToString() { return value; }
    }
}
