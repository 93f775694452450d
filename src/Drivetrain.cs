public enum Drivetrain
{
    FrontWheel,
    RearWheel,
    AllWheel
}
