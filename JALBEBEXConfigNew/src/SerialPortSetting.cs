/*
 * Declares explicitly numbered codes for Mbus auto-scan commands, scan and slave status, and port
 * disable options, so values stay fixed even if members are reordered.
 */
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    public enum MbusAutoScanCommand
    {
        Scan = 1,
        Get = 2,
        Cancel = 3
    };

    public enum MbusSlaveStatus
    {
        None = 0,
        Exists = 1,
        Timeout = 2,
        Error = 3,
    };

    public enum MbusAutoScanStatus
    {
        Idle = 0,
        Scanning = 1,
        Canceled = 2,
        Timeout = 3,
    };

    public enum DisableFlags
    {
        Purge_TxAbort = (1 << 0),
        Purge_RxAbort = (1 << 1),
        Purge_TxClear = (1 << 2),
        Purge_RxClear = (1 << 3),

        Multi_Connection = (1 << 4),
        Character_Timeout = (1 << 5),
        /// <summary>
        /// 0x0f is 1+2+4+8, the four purge bits only; Multi_Connection (16) and Character_Timeout
        /// (32) are not included.
        /// </summary>
        Purge_All = 0x0f        
    };
}
