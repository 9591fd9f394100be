/*
 * Bit flags, combinable with bitwise OR, naming which system, display or away-mode activity is
 * required.
 */
using System;
using System.Windows.Forms;

namespace YoutubeFileUploader
{
    [System.Flags]
    internal enum EXECUTION_STATE : uint
    {
        ES_AWAYMODE_REQUIRED = 0x00000040,
        ES_CONTINUOUS = 0x80000000,
        ES_DISPLAY_REQUIRED = 0x00000002,
        ES_SYSTEM_REQUIRED = 0x00000001
    }

}
