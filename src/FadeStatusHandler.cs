/// <summary>
/// Told of a GuiFader's progress: GuiFader.STATUS_FADE0, STATUS_FADE1 or STATUS_FADE_DONE.
/// </summary>
public delegate void FadeStatusHandler(int status);
