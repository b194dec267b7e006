using System.Collections.Generic;
using System.Linq;
using IntelHexComm.Structures;

namespace OneU3Prog
{
    /// <summary>
    /// Re-chaining of the AMEM events as ReadAMEM uses it: each event names the list index of the
    /// next event of its chain (Ereignis.next), and the value 2 ends the chain.
    /// </summary>
    internal static class amemAdjust
    {
        /// <summary>
        /// Step of the counter between two events of a chain; the code does not show another
        /// value, so the events are numbered 0, 1, 2 in chain order.
        /// </summary>
        internal const int ADJUST_Inc_Max = 1;

        /// <summary>
        /// Number of events that link to another event of the list.
        /// </summary>
        internal static int GetAMEMActiveAdjustCount(List<Ereignis> events)
        {
            return events.Count(e => e.next != 2 && e.next < events.Count);
        }

        internal static int GetCountOfMiscEvents(Ereignis e)
        {
            return e.next;
        }

        /// <summary>
        /// The event takes its number in the chain.
        /// </summary>
        internal static void CalculateNewValues(Ereignis e, uint cycleCounter)
        {
            e.Index = cycleCounter;
        }
    }

    internal static class amemManage
    {
        /// <summary>
        /// The chain starts at the event the memory's read pointer names.
        /// </summary>
        internal static int GetAMEMState(MemPrt memStatus)
        {
            return memStatus.EventReadPtr;
        }

        /// <summary>
        /// The new numbers are set on the events by CalculateNewValues; the list itself is taken
        /// over by the caller, so nothing further changes here.
        /// </summary>
        internal static void ApplyChanges(List<Ereignis> events)
        {
        }
    }
}
