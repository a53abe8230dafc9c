/*
 * Holds one queued record that Worker reads from the data file.
 */
using System;

namespace ScanLink
{
    class UldData
    {
        public string SealNum;
        public string Item;
        public bool Add;
        public DateTime EventTime;
        public int offset;
    }
}
