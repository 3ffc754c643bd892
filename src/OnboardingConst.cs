/// <summary>
/// String keys naming onboarding variants: gyroscope absent or present, VR, and orientation.
/// </summary>
public static class OnboardingConst
{
    public const string Onboarding_NoGyro = "no_gyro";
    public const string Onboarding_HasGyro = "has_gyro";
    public const string Onboarding_VR = "vr";
    public const string Onboarding_Orient = "orient";
}
