// Does the host's part, as the processor's SIMPL program does: loads the module, prints what its
// string outputs send, and delivers each line of standard input, "JOIN VALUE", as a signal change.
using System;
using Crestron.SimplSharp;
using UserModule_BG_4K_VP99PRO;

class Program
{
    static void Main()
    {
        UserModuleClass_BG_4K_VP99PRO module = new UserModuleClass_BG_4K_VP99PRO("matrix", "1", CrestronStringEncoding.eEncodingANSI);
        module.LogosSplusInitialize();
        module.LogosSimplSharpInitialize();
        module.m_StringOutputList[0].Updated += value => Console.WriteLine("TX_MATRIX: " + value);
        module.m_StringOutputList[1].Updated += value => Console.WriteLine("TO_SIO: " + value);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split(' ', 2);
            uint join = uint.Parse(parts[0]);
            string value = parts.Length > 1 ? parts[1] : "";
            if (join == 0)
                module.m_StringInputList[0].Receive(value);
            else
                module.m_AnalogInputList[join].SetValue(ushort.Parse(value));
        }
    }
}
