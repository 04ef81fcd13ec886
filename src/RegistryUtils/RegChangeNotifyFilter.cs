using System;

namespace RegistryUtils
{
    #region Enumerations

    /// <summary>
    /// Flags that specify the events that should be watched for when notifying
    /// applications of Registry changes via the RegNotifyChangeKeyValue method
    /// in Advapi32.dll. These flags are also used by the Win32 API
    /// RegNotifyChangeKeyValue.
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        /// <summary>Notify the caller if a subkey is added or deleted.</summary>
        Key = 0x0001,
        /// <summary>Notify the caller of changes to the attributes of the key,
        /// such as the security descriptor information.</summary>
        Attribute = 0x0002,
        /// <summary>Notify the caller of changes to a value of the key. This can
        /// include adding or deleting a value, or changing an existing value.</summary>
        Value = 0x0004,
        /// <summary>Notify the caller of changes to the security descriptor
        /// of the key.</summary>
        Security = 0x0008,
    }

    #endregion
}
