using System;
using JALBEBEXConfigBase;
using SelbeVex;

namespace JALBEBEXConfigNew
{
    [Flags]
    public enum EnumEventActionFlag
    {
        /// <summary>
        /// Low-High
        /// </summary>
        LtoH = 0x1,
        /// <summary>
        /// High-Low
        /// </summary>
        HtoL = 0x2,
        /// <summary>
        /// Low-High High-Low
        /// </summary>
        Change = 0x4
    }

    public enum EnumEventAction
    {
        /// <summary>
        /// Low-High
        /// </summary>
        LtoH = 0,
        /// <summary>
        /// High-Low
        /// </summary>
        HtoL,
        /// <summary>
        /// Low-High High-Low
        /// </summary>
        Change
    }

    [Flags]
    public enum EnumEventTrigger
    {
        D0 = 1,
        D1 = 2,
        D2 = 4,
        D3 = 8,
    }

    public enum EventTriggerType
    {
        Mail = 1,
        Trap = 2
    }
}
