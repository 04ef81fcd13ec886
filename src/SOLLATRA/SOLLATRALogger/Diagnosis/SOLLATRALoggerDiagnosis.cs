/*
 * Enumerations for install mode, management mode, module flags and registry hive; both mode enums
 * mark INVALID as -1.
 */
using System;

namespace SOLLATRA.SOLLATRALogger.Diagnosis
{
    public enum R8InstallMode
    {
        STANDALONE = 0,
        WORKGROUP = 1,
        INVALID = -1,
    }

    public enum R8ManagementMode
    {
        INDIVIDUAL = 0,
        ALLUSERS = 1,
        INVALID = -1,
    }

    [Flags]
    public enum R8Module
    {
        NONE = 0,
        DM = 1,
        TM = 2,
        /// <summary>
        /// DMTM equals DM | TM (1 | 2 = 3), so a value holding both flags compares equal to it.
        /// </summary>
        DMTM = 3,
    }

    public enum RegType
    {
        None = 0,
        HKEY_CURRENT_USER = 2,
        HKEY_LOCAL_MACHINE = 3,
    }
}
