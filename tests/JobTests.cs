/*
 * Drives the module as the host would and checks what it sends: analog inputs yield commands on
 * output 0, and text on the buffer input yields relays on output 1. The stubs run handlers in the
 * caller's thread, so Set and Receive can return the value sent synchronously.
 */
using System.Collections.Generic;
using System.Threading;
using Crestron.SimplSharp;
using UserModule_BG_4K_VP99PRO;
using Xunit;

public class JobTests
{
    readonly UserModuleClass_BG_4K_VP99PRO module = new UserModuleClass_BG_4K_VP99PRO("matrix", "1", CrestronStringEncoding.eEncodingANSI);
    string txMatrix, toSio;

    public JobTests()
    {
        module.LogosSplusInitialize();
        module.m_StringOutputList[0].Updated += value => txMatrix = value;
        module.m_StringOutputList[1].Updated += value => toSio = value;
    }

    /// <summary>
    /// Returns null when the change sends nothing, which Assert.Equal tells apart from an empty
    /// string.
    /// </summary>
    string Set(uint join, ushort value)
    {
        txMatrix = null;
        module.m_AnalogInputList[join].SetValue(value);
        return txMatrix;
    }

    string Receive(string text)
    {
        toSio = null;
        module.m_StringInputList[0].Receive(text);
        return toSio;
    }

    [Fact]
    public void RouteOneOutput()
    {
        // Joins from 5 up pick one output: join 5 gives out0, join 8 gives out3.
        Assert.Equal("#video_d out3 matrix=3", Set(8, 3));
        Assert.Equal("#video_d out0 matrix=5", Set(5, 5));
        Assert.Equal("#video_d out8 matrix=0", Set(13, 9));
        Assert.Equal("#video_d out1 matrix=0", Set(6, 0));
    }

    [Fact]
    public void RouteAllOutputs()
    {
        Assert.Equal("#video_d out255 matrix=4", Set(4, 4));
    }

    [Fact]
    public void ClearStoreAndRecallPreset()
    {
        Assert.Equal("#preset mode5 exe=0", Set(1, 5));
        Assert.Equal("#preset mode12 exe=1", Set(2, 12));
        Assert.Equal("#preset mode7 exe=2", Set(3, 7));
    }

    [Fact]
    public void PassReplyOnFromOutput()
    {
        string tail = new string('x', 120);
        Assert.Equal(("Output 3 " + tail).Substring(0, 100), Receive("\r\nVideo Output 3 " + tail));
        Assert.Equal("", Receive("Command error\r\n"));
        Assert.Equal("Output 2 ok", Receive("Output 2 ok"));

        // The second piece of a reply arrives during the handler's 150 ms delay.
        List<string> sent = new List<string>();
        module.m_StringOutputList[1].Updated += value => { lock (sent) sent.Add(value); };
        Thread first = new Thread(() => module.m_StringInputList[0].Receive("\r\nVideo Out"));
        first.Start();
        // Receive stores text before running handlers, so non-empty text means the first thread is
        // in its handler; the 50 ms sleep then lands inside the delay.
        while (module.m_StringInputList[0].ToString() == "")
            Thread.Yield();
        Thread.Sleep(50);
        module.m_StringInputList[0].Receive("put 4 from input 2");
        first.Join();
        Assert.Equal("Output 4 from input 2", sent[0]);
    }
}
