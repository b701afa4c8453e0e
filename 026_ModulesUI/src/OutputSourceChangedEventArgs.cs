/*
 * Event data that carries one output configuration row, fixed at construction by the private
 * setter.
 */
using System;

namespace Modules.UI
{
    public class OutputSourceChangedEventArgs : EventArgs
    {
        public OutputSourceChangedEventArgs(OutputConfig.OutputConfigRow row)
        {
            Row = row;
        }

        public OutputConfig.OutputConfigRow Row { get; private set; }
    }
}
