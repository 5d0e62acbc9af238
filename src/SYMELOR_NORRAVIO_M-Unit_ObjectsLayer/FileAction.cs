namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// The state of a file action, and a callback's answer to it.
    /// Ready and Cancel are handed to CopyFileEx as its progress code (0 continue, 1 cancel)
    /// </summary>
    public enum FileActionEnum
    {
        Ready = 0,
        Cancel = 1,
        ERROR,
        Completed
    }

    /// <summary>
    /// Progress callback of the file actions
    /// </summary>
    /// <param name="state">The state handed to the action, or its FileActionEnum</param>
    /// <param name="totalFileSize">The total size</param>
    /// <param name="totalBytesTransferred">The part done</param>
    /// <param name="strStatusMsg">The status or error message</param>
    /// <returns>Ready to go on, Cancel to stop</returns>
    public delegate FileActionEnum FileActionHandler(object state, long totalFileSize, long totalBytesTransferred, string strStatusMsg);
}
