/// <summary>
/// Receives the outcome of an asynchronous FileMgr request: whether it worked, a message ("OK",
/// "Timed Out") and the files found or read.
/// </summary>
public delegate void FileMgrResultHandler(bool success, string msg, FileMgrResult[] results);
