public enum CarState
{
    MoveForward,
    Drifting
}
