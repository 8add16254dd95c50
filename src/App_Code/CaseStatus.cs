/// <summary>
/// A case's status: 0-5 open, 6-7 resting, 8-12 closed. The names make the image names and the
/// translation keys.
/// </summary>
public enum CaseStatus
{
    New = 0,
    InProgress = 1,
    Waiting = 6,
    Finished = 8,
    FinishedApproved = 9,
    FinishedRejected = 10
}

/// <summary>
/// A case's priority.
/// </summary>
public enum CasePriority
{
    Low = 1,
    Normal = 2,
    High = 3
}
