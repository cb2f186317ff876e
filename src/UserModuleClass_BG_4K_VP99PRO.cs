/*
 * Turns analog value changes into text commands for a video matrix on TX_MATRIX, and forwards part
 * of the matrix's serial replies on TO_SIO. Each preset input, each of the nine OUTPUT inputs and
 * ALL_OUTPUT formats its new value into one command string. Text arriving in the RX_MATRIX buffer
 * is cut so that it starts at "Output" and sent on TO_SIO, and then the buffer is emptied.
 * LogosSplusInitialize must run first: it creates and registers every signal, then attaches the
 * change handlers. Handlers keep their working strings in locals, so only the RX_MATRIX buffer
 * carries data from one event to the next.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using Amib.Threading;

namespace UserModule_BG_4K_VP99PRO
{
    public class UserModuleClass_BG_4K_VP99PRO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        

        /// <summary>
        /// NVRAM structure with no fields; LogosSplusInitialize builds it and assigns it to NVRAM.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {

            public SplusNVRAM(SplusObject __caller__ ) : base( __caller__ ) { }
            
        }
        
        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 for true and 0 for false instead of a
        /// bool.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        /// <summary>
        /// Wraps CMutex the same way, so WaitForMutex returns 1 or 0.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
 /// <summary>
 /// Returns 1 when obj is null and 0 otherwise.
 /// </summary>
 public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
 
        
        /// <summary>
        /// Slot numbers for the inputs. OUTPUT is the base of nine consecutive slots, 5 to 13, so
        /// no other input may use those numbers.
        /// </summary>
        const uint RX_MATRIX__AnalogSerialInput__ = 0;
        const uint CLEAR_PRESET_MODE__AnalogSerialInput__ = 1;
        const uint STORE_PRESET_MODE__AnalogSerialInput__ = 2;
        const uint RECALL_PRESET_MODE__AnalogSerialInput__ = 3;
        const uint ALL_OUTPUT__AnalogSerialInput__ = 4;
        const uint OUTPUT__AnalogSerialInput__ = 5;
        /// <summary>
        /// Slot numbers for the two string outputs, counted from 0 in their own list.
        /// </summary>
        const uint TX_MATRIX__AnalogSerialOutput__ = 0;
        const uint TO_SIO__AnalogSerialOutput__ = 1;
        /// <summary>
        /// Holds incoming matrix text, up to 255 characters, until RX_MATRIX_OnChange_0 clears it.
        /// </summary>
        BufferInput RX_MATRIX;
        AnalogInput CLEAR_PRESET_MODE;
        AnalogInput STORE_PRESET_MODE;
        AnalogInput RECALL_PRESET_MODE;
        AnalogInput ALL_OUTPUT;
        /// <summary>
        /// Indexed from 1, so the elements are OUTPUT[1] to OUTPUT[9].
        /// </summary>
        InOutArray<AnalogInput> OUTPUT;
        StringOutput TX_MATRIX;
        StringOutput TO_SIO;
        SplusNVRAM _SplusNVRAM = null;
        
        object RX_MATRIX_OnChange_0( object __EventInfo__ ) 
            { 
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try { SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
                CrestronString CURRENT_VIDEO;
                 // CURRENT_VIDEO is created empty on every call, so after the update it holds only
                 // what RX_MATRIX holds now.
                 CURRENT_VIDEO  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 65534, this );
                CrestronString RX_DATA;
                 RX_DATA  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 65534, this );
                ushort VIDEO_POS = 0;
                
                
                __context__.SourceCodeLine = 171;
                Functions.Delay ( 150 ) ; 
                __context__.SourceCodeLine = 172;
                CURRENT_VIDEO  .UpdateValue ( CURRENT_VIDEO + RX_MATRIX  ) ; 
                __context__.SourceCodeLine = 173;
                // The 150 ms delay before the copy lets the rest of the reply arrive in RX_MATRIX.
                // Find returns the 1-based position of "Output", or 0 when it is absent.
                VIDEO_POS = (ushort) ( Functions.Find( "Output" , CURRENT_VIDEO ) ) ; 
                __context__.SourceCodeLine = 174;
                // Mid takes up to 100 characters starting at VIDEO_POS, so the forwarded text
                // begins with "Output". For example, "ab Output 1" gives a Find result of 4 and an
                // RX_DATA of "Output 1".
                RX_DATA  .UpdateValue ( Functions.Mid ( CURRENT_VIDEO , VIDEO_POS , 100 )  ) ; 
                __context__.SourceCodeLine = 176;
                TO_SIO  .UpdateValue ( RX_DATA  ) ; 
                __context__.SourceCodeLine = 178;
                // Clearing after forwarding means the next event starts from an empty buffer and
                // the same reply is not sent twice.
                Functions.ClearBuffer ( RX_MATRIX ) ; 
                }
            
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
            
        }
        
    
    /// <summary>
    /// Sends the clear command for the preset number on CLEAR_PRESET_MODE. For example, a value of
    /// 3 sends "#preset mode3 exe=0".
    /// </summary>
    object CLEAR_PRESET_MODE_OnChange_1( object __EventInfo__ )
    {
        SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
            CrestronString PRESET;
            // A capacity of 2 holds preset numbers up to 99.
            PRESET  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 2, this );
            
            
            __context__.SourceCodeLine = 190;
            MakeString ( PRESET , "{0:d}", CLEAR_PRESET_MODE .UshortValue ) ; 
            __context__.SourceCodeLine = 191;
            TX_MATRIX  .UpdateValue ( "#preset mode" + PRESET + " exe=0"  ) ; 
            
            
        }
            
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    
/// <summary>
/// Same as the clear handler but ends in exe=1. For example, 12 sends "#preset mode12 exe=1".
/// </summary>
object STORE_PRESET_MODE_OnChange_2( object __EventInfo__ )
    {
        SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
            CrestronString PRESET;
            PRESET  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 2, this );
            
            
            __context__.SourceCodeLine = 201;
            MakeString ( PRESET , "{0:d}", STORE_PRESET_MODE .UshortValue ) ; 
            __context__.SourceCodeLine = 202;
            TX_MATRIX  .UpdateValue ( "#preset mode" + PRESET + " exe=1"  ) ; 
            
            
        }
            
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    
/// <summary>
/// Same as the clear handler but ends in exe=2.
/// </summary>
object RECALL_PRESET_MODE_OnChange_3( object __EventInfo__ )
    {
        SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
            CrestronString PRESET;
            PRESET  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 2, this );
            
            
            __context__.SourceCodeLine = 211;
            MakeString ( PRESET , "{0:d}", RECALL_PRESET_MODE .UshortValue ) ; 
            __context__.SourceCodeLine = 212;
            TX_MATRIX  .UpdateValue ( "#preset mode" + PRESET + " exe=2"  ) ; 
            
            
        }
            
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    
/// <summary>
/// Sends a route command for whichever OUTPUT element changed. For example, setting OUTPUT[3] to 4
/// gives a TO of "2", a TI of "4" and the command "#video_d out2 matrix=4".
/// </summary>
object OUTPUT_OnChange_4( object __EventInfo__ )
    {
        SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
            ushort IX = 0;
            
            CrestronString TI;
            CrestronString TO;
            TI  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 1, this );
            TO  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 1, this );
            
            
            __context__.SourceCodeLine = 219;
            // All nine elements share this handler, so the 1-based index of the element that
            // raised the event picks the output.
            IX = (ushort) ( Functions.GetLastModifiedArrayIndex( __args__ )  ) ; 
            __context__.SourceCodeLine = 220;
            // Index 1 maps to out0. Every other index sends out(IX - 1), so index 2 sends out1 and
            // index 9 sends out8.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( IX == 1 ))  ) ) 
                {
                __context__.SourceCodeLine = 220;
                TO  .UpdateValue ( "0"  ) ; 
                }
            
            else 
                {
                __context__.SourceCodeLine = 221;
                TO  .UpdateValue ( Functions.ItoA ( IX - 1 )  ) ; 
                }
            
            __context__.SourceCodeLine = 222;
            // Only a value of 0 is below 1, so only 0 takes this branch.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (OUTPUT[ IX ] .UshortValue) < 1 ))  ) ) 
                {
                __context__.SourceCodeLine = 222;
                TI  .UpdateValue ( "0" + Functions.ItoA ( OUTPUT[ IX ] .UshortValue )  ) ; 
                }
            
            else 
                {
                __context__.SourceCodeLine = 223;
                // An input value of 9 is sent as matrix=0. Values from 1 to 8 go out as their own
                // digit. Values of 10 and above have two digits, which exceeds TI's one-character
                // capacity.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (OUTPUT[ IX ] .UshortValue == 9))  ) ) 
                    {
                    __context__.SourceCodeLine = 223;
                    TI  .UpdateValue ( "0"  ) ; 
                    }
                
                else 
                    {
                    __context__.SourceCodeLine = 224;
                    TI  .UpdateValue ( Functions.ItoA ( OUTPUT[ IX ] .UshortValue )  ) ; 
                    }
                
                }
            
            __context__.SourceCodeLine = 225;
            // MakeString writes the formatted command straight to TX_MATRIX, so no separate
            // UpdateValue is needed.
            MakeString ( TX_MATRIX , "#video_d out{0} matrix={1}", TO , TI ) ; 
            
            
        }
            
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    
/// <summary>
/// Sends the ALL_OUTPUT value as the matrix number with the fixed out255. For example, a value of 2
/// sends "#video_d out255 matrix=2".
/// </summary>
object ALL_OUTPUT_OnChange_5( object __EventInfo__ )
    {
        SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode( __args__ );
            CrestronString INPUT;
            INPUT  = new CrestronString( CrestronStringEncoding.eEncodingANSI, 1, this );
            
            
            __context__.SourceCodeLine = 234;
            MakeString ( INPUT , "{0:d}", ALL_OUTPUT .UshortValue ) ; 
            __context__.SourceCodeLine = 235;
            TX_MATRIX  .UpdateValue ( "#video_d out255 matrix=" + INPUT  ) ; 
            
            
        }
            
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __args__ ); }
        return this;
        
    }
    

/// <summary>
/// Builds each signal object and registers it under its slot number in the base class lists. It
/// then attaches the change handlers and finally publishes the NVRAM structure.
/// </summary>
public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        CLEAR_PRESET_MODE = new AnalogInput( CLEAR_PRESET_MODE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( CLEAR_PRESET_MODE__AnalogSerialInput__, CLEAR_PRESET_MODE );
        
        STORE_PRESET_MODE = new AnalogInput( STORE_PRESET_MODE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( STORE_PRESET_MODE__AnalogSerialInput__, STORE_PRESET_MODE );
        
        RECALL_PRESET_MODE = new AnalogInput( RECALL_PRESET_MODE__AnalogSerialInput__, this );
        m_AnalogInputList.Add( RECALL_PRESET_MODE__AnalogSerialInput__, RECALL_PRESET_MODE );
        
        ALL_OUTPUT = new AnalogInput( ALL_OUTPUT__AnalogSerialInput__, this );
        m_AnalogInputList.Add( ALL_OUTPUT__AnalogSerialInput__, ALL_OUTPUT );
        
        // The array is 1-based, so the loop fills elements 1 to 9. Each element gets slot 5 plus
        // i, giving 5 to 13, and is also given the base slot 5.
        OUTPUT = new InOutArray<AnalogInput>( 9, this );
        for( uint i = 0; i < 9; i++ )
        {
            OUTPUT[i+1] = new AnalogInput( OUTPUT__AnalogSerialInput__ + i, OUTPUT__AnalogSerialInput__, this );
            m_AnalogInputList.Add( OUTPUT__AnalogSerialInput__ + i, OUTPUT[i+1] );
        }
        
        TX_MATRIX = new StringOutput( TX_MATRIX__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TX_MATRIX__AnalogSerialOutput__, TX_MATRIX );
        
        TO_SIO = new StringOutput( TO_SIO__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TO_SIO__AnalogSerialOutput__, TO_SIO );
        
        // The buffer holds up to 255 characters. Text beyond that has no room until the handler
        // clears it.
        RX_MATRIX = new BufferInput( RX_MATRIX__AnalogSerialInput__, 255, this );
        m_StringInputList.Add( RX_MATRIX__AnalogSerialInput__, RX_MATRIX );
        
        
        // Inputs must be created and registered above before their handlers can be attached here.
        RX_MATRIX.OnSerialChange.Add( new InputChangeHandlerWrapper( RX_MATRIX_OnChange_0, false ) );
        CLEAR_PRESET_MODE.OnAnalogChange.Add( new InputChangeHandlerWrapper( CLEAR_PRESET_MODE_OnChange_1, false ) );
        STORE_PRESET_MODE.OnAnalogChange.Add( new InputChangeHandlerWrapper( STORE_PRESET_MODE_OnChange_2, false ) );
        RECALL_PRESET_MODE.OnAnalogChange.Add( new InputChangeHandlerWrapper( RECALL_PRESET_MODE_OnChange_3, false ) );
        // The same handler goes on all nine elements; it tells them apart through
        // GetLastModifiedArrayIndex.
        for( uint i = 0; i < 9; i++ )
            OUTPUT[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( OUTPUT_OnChange_4, false ) );
            
        ALL_OUTPUT.OnAnalogChange.Add( new InputChangeHandlerWrapper( ALL_OUTPUT_OnChange_5, false ) );
        
        
        // The NVRAM structure is assigned last, once all signals and handlers exist.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding straight to SplusObject. All
    /// setup happens in LogosSplusInitialize.
    /// </summary>
    public UserModuleClass_BG_4K_VP99PRO ( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
}
}
