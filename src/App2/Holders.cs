namespace App2 {
    using System;
    
    
    internal sealed class ExceptionHolder {
        
        // Fields
        internal static global::System.Exception LastException;
    }
    
    internal sealed class SerialPortHolder {
        
        // Fields
        internal static global::System.IO.Ports.SerialPort Port;
    }
    
    internal sealed class IhexRecordHolder {
        
        // Fields
        internal static global::IntelHexCodec.IhexRecord LastRecord;
    }
}
