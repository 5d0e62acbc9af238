using System;

namespace TorvaLor
{    
    /// <summary>
    /// This structure describes the operations that the MU will perform
    /// </summary>
    public enum OPERATION_t
    {
        /// <summary>
        /// Programming operation
        /// </summary>
        OP_PROGRAMMING      = 0x001,
        /// <summary>
        /// Clock Update
        /// </summary>
        OP_CLK_UPDT         = 0x002,
        /// <summary>
        /// Diagnostic Interrogation operation
        /// </summary>
        OP_INTERROGATE      = 0x004,        
        /// <summary>
        /// Diagnostic operation
        /// </summary>
        OP_DIAGNOSTIC       = 0x008,    
        /// <summary>
        /// Unknown
        /// </summary>
        OP_ELPS             = 0x010
    } 

    [Serializable]
    enum ENUM_NORRAVIO_CMD_LPX
    {
        /// <summary>
        /// Values follow declaration order: LP5_REQ is 0, each LPn is n, and NORRAVIO_CMD_MAX is
        /// 10, the entry count. Inserting an entry shifts every later value.
        /// </summary>
        NORRAVIO_CMD_LP5_REQ = 0,
        NORRAVIO_CMD_LP1,
        NORRAVIO_CMD_LP2,
        NORRAVIO_CMD_LP3,
        NORRAVIO_CMD_LP4,
        NORRAVIO_CMD_LP5,
        NORRAVIO_CMD_LP6,
        NORRAVIO_CMD_LP7,
        NORRAVIO_CMD_LP8,
        NORRAVIO_CMD_LP9,
        NORRAVIO_CMD_MAX
    };  

    public enum CmdFileTypes
    {
        /// <summary>
        /// Values are 0 to 3 in this order. END is 0, the default value of the type.
        /// </summary>
        END, CONFIG, INTERROGATE, TIMESYNC
         

    };

}
