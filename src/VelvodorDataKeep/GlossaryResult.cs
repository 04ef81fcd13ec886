namespace VelvodorDataKeep
{
    /// <summary>
    /// Result of creating a glossary instance.
    /// </summary>
    public enum GlossaryResult
    {
        Success = 0,
        FileNotFound = 1,
    }
}
