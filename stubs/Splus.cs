// Stand-in for the control processor's SIMPL+ runtime: the module's base class, its joins and the
// library functions it calls. The host's side (SetValue, Receive, Updated) runs the handlers in the
// caller's thread, so that a run is deterministic.
using System;
using System.Collections.Generic;
using System.Threading;
using Crestron.SimplSharp;

namespace Crestron.Logos.SplusObjects
{
    public abstract class SplusObject
    {
        // The joins by number, through which the host reaches the module's inputs and outputs.
        public readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public readonly Dictionary<uint, BufferInput> m_StringInputList = new Dictionary<uint, BufferInput>();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected SplusStructureBase NVRAM;

        protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding)
        {
        }

        public virtual void LogosSplusInitialize() { }
        public virtual void LogosSimplSharpInitialize() { }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }
        protected void ObjectCatchHandler(Exception e) { Console.Error.WriteLine(e); }
        protected void ObjectFinallyHandler(SignalEventArgs args) { }

        protected void MakeString(CrestronString dest, string format, params object[] args)
        {
            dest.UpdateValue(string.Format(format, args));
        }

        protected void MakeString(StringOutput dest, string format, params object[] args)
        {
            dest.UpdateValue(string.Format(format, args));
        }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine;
    }

    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int id, bool first, bool second) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject owner) { }

        // The module's NVRAM structure has no fields, so there is nothing to list.
        public void PopulateCustomAttributeList(bool value) { }
    }

    public class SocketInfo
    {
        public bool ResolveHostName;

        public SocketInfo(int count, SplusObject owner) { }
    }

    public static class InitialParametersClass
    {
        public static bool ResolveHostName;
    }

    // Tells which input changed: its join and the base join of the array it belongs to.
    public class SignalEventArgs : EventArgs
    {
        public readonly uint Join, ArrayBaseJoin;

        public SignalEventArgs(uint join, uint arrayBaseJoin)
        {
            Join = join;
            ArrayBaseJoin = arrayBaseJoin;
        }

        internal void Run(List<InputChangeHandlerWrapper> handlers)
        {
            foreach (InputChangeHandlerWrapper wrapper in handlers)
                wrapper.Handler(this);
        }
    }

    public class InputChangeHandlerWrapper
    {
        public readonly Func<object, object> Handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool value) { Handler = handler; }
    }

    public class AnalogInput
    {
        readonly SignalEventArgs args;
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();
        public ushort UshortValue { get; private set; }

        public AnalogInput(uint join, SplusObject owner) : this(join, join, owner) { }
        public AnalogInput(uint join, uint arrayBaseJoin, SplusObject owner) { args = new SignalEventArgs(join, arrayBaseJoin); }

        // The host's side: a new value arrives on the join.
        public void SetValue(ushort value)
        {
            UshortValue = value;
            args.Run(OnAnalogChange);
        }
    }

    // Holds the text received and not yet cleared, up to its capacity.
    public class BufferInput
    {
        readonly SignalEventArgs args;
        readonly CrestronString text;
        public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

        public BufferInput(uint join, int capacity, SplusObject owner)
        {
            args = new SignalEventArgs(join, join);
            text = new CrestronString(CrestronStringEncoding.eEncodingANSI, capacity, owner);
        }

        // The host's side: text arrives on the join.
        public void Receive(string received)
        {
            text.UpdateValue(text + received);
            args.Run(OnSerialChange);
        }

        public void Clear() { text.UpdateValue(""); }

        public override string ToString() { return text; }
    }

    public class StringOutput
    {
        // Tells the host each value the output is given.
        public event Action<string> Updated;

        public StringOutput(uint join, SplusObject owner) { }

        public void UpdateValue(string value) { Updated?.Invoke(value); }
    }

    // Indexed from 1 to size.
    public class InOutArray<T>
    {
        readonly T[] items;

        public InOutArray(int size, SplusObject owner) { items = new T[size]; }

        public T this[uint index]
        {
            get { return items[index - 1]; }
            set { items[index - 1] = value; }
        }
    }
}

namespace Crestron.Logos.SplusLibrary
{
    using Crestron.Logos.SplusObjects;

    public static class Functions
    {
        public static void Delay(int milliseconds) { Thread.Sleep(milliseconds); }

        // The 1-based position of what in text, or 0 when it is absent.
        public static int Find(string what, string text) { return text.IndexOf(what, StringComparison.Ordinal) + 1; }

        // At most count characters from the 1-based start; empty where start is 0 or past the end.
        public static string Mid(string text, int start, int count)
        {
            if (start < 1 || start > text.Length)
                return "";
            return text.Substring(start - 1, Math.Min(count, text.Length - start + 1));
        }

        public static void ClearBuffer(BufferInput buffer) { buffer.Clear(); }

        // The 1-based place in its InOutArray of the input that changed.
        public static int GetLastModifiedArrayIndex(SignalEventArgs args) { return (int)(args.Join - args.ArrayBaseJoin) + 1; }

        public static bool TestForTrue(int value) { return value != 0; }
        public static int BoolToInt(bool value) { return value ? 1 : 0; }
        public static string ItoA(int value) { return value.ToString(); }
    }
}
